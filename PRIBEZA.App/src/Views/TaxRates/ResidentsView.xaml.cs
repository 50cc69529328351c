/*
 * Shows residents' tax rates for one financial year by passing the year and staleness flag to a
 * new view model that serves as the page's binding source, with fixed strings naming the screen
 * for analytics and help.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxRates;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxRates
{
    /// <summary>
    /// The income tax rates of residents for one financial year.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResidentsView
    {
        public static string PageTitle => "Residents";

        public override string AnalyticsScreenName => "Tax Rates Residents";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxRates;

        public override string HelpScreenName => "Tax Rates Residents";

        public ResidentsView(int financialYear, bool isConfigurationStale)
        {
            InitializeComponent();
            // One instance fills both BindingContext and ViewModel.
            BindingContext = ViewModel = new ResidentsViewModel(AnalyticsContext, financialYear, isConfigurationStale);
            Title = PageTitle;
        }
    }
}
