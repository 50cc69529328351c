/*
 * Shows foreign residents' tax rates for one financial year by handing the year and staleness flag
 * to a new view model that backs the page's bindings; the overrides supply fixed analytics and
 * help names.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxRates;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxRates
{
    /// <summary>
    /// The income tax rates of foreign residents for one financial year.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForeignResidentsView
    {
        public static string PageTitle => "Foreign residents";

        /// <summary>
        /// Same text as HelpScreenName, but each is its own override, so changing one leaves the
        /// other as it is.
        /// </summary>
        public override string AnalyticsScreenName => "Tax Rates Foreign residents";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxRates;

        public override string HelpScreenName => "Tax Rates Foreign residents";

        public ForeignResidentsView(int financialYear, bool isConfigurationStale)
        {
            InitializeComponent();
            BindingContext = ViewModel = new ForeignResidentsViewModel(AnalyticsContext, financialYear, isConfigurationStale);
            Title = PageTitle;
        }
    }
}
