using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    /// <summary>
    /// Shown before the information is ready: wait, or prepare the tax return now.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WaitView
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Wait";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        public WaitView(int financialYear)
        {
            InitializeComponent();
            BindingContext = ViewModel = new WaitViewModel(AnalyticsContext, financialYear);
            Title = ViewModel.PageTitle;
        }
    }
}
