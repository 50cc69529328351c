using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.ToolsAndCalculators;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ToolsAndCalculators
{
    /// <summary>
    /// The tax return tools of the online services, each opened in the browser.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxReturnToolsView
    {
        public static string PageTitle => "Tax return tools";

        public override string AnalyticsScreenName => "Tax Return Tools";

        public override FeatureName AnalyticsFeatureName => FeatureName.ToolsAndCalculators;

        public TaxReturnToolsView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new TaxReturnToolsViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}
