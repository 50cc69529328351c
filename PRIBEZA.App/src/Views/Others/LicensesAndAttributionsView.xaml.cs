/*
 * XAML-backed page listing the licences of the software the app uses, with a static title.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// The licences of the software the app uses; tapping one opens it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensesAndAttributionsView
    {
        public static string PageTitle => "Licences and attributions";

        public override string AnalyticsScreenName => "Licences and attributions";

        public override FeatureName AnalyticsFeatureName => FeatureName.About;

        public LicensesAndAttributionsView()
        {
            InitializeComponent();
            // Unlike the neighbouring pages, this view model is created without an analytics
            // context.
            BindingContext = ViewModel = new LicensesAndAttributionsViewModel();
            Title = PageTitle;
        }
    }
}
