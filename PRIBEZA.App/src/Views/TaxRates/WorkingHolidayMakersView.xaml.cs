/*
 * Shows working holiday makers' tax rates for one financial year; the constructor passes the year
 * and staleness flag to a new view model and makes it the page's binding source.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxRates;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxRates
{
    /// <summary>
    /// The income tax rates of working holiday makers for one financial year.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingHolidayMakersView
    {
        public static string PageTitle => "Working holiday makers";

        public override string AnalyticsScreenName => "Tax Rates Working holiday makers";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxRates;

        public override string HelpScreenName => "Tax Rates Working holiday makers";

        public WorkingHolidayMakersView(int financialYear, bool isConfigurationStale)
        {
            InitializeComponent();
            // The view model gets the analytics context, the year and the staleness flag; the page
            // keeps none of them itself.
            BindingContext = ViewModel = new WorkingHolidayMakersViewModel(AnalyticsContext, financialYear, isConfigurationStale);
            Title = PageTitle;
        }
    }
}
