/*
 * Lists the tax rate tables by building a view model from the analytics context alone. Its
 * staleness, loading-overlay flag and data loading are exposed through IDataInitialisation, so
 * callers start loading through the page while the view model does the work.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxRates;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxRates
{
    /// <summary>
    /// The income tax rate tables to choose from, for the latest year the app holds.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxRatesView : IDataInitialisation
    {
        public static string PageTitle => "Tax rates";

        public override string AnalyticsScreenName => "Tax Rates";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxRates;

        public override string HelpScreenName => "Tax Rates";

        public TaxRatesView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new TaxRatesViewModel(AnalyticsContext);
            Title = PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Passes the retry command and options through unchanged and returns the view model's task
        /// as is, so the boolean result is decided there.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }
    }
}
