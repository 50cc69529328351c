/*
 * Shows the year's prefill check. The view model, built from the year and from whether
 * non-lodgment advice was seen, supplies the page title, the year text for analytics and the data
 * loading that IDataInitialisation exposes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    /// <summary>
    /// The year's prefill check: whether employment income is ready, the other prefilled
    /// information, and the way on to preparing the tax return.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrefillDataCheckSummaryView : IDataInitialisation
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Prefill Check";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        /// <summary>
        /// Built anew on each read from the view model's current FinancialYearText, so it needs
        /// ViewModel to be set and picks up later changes to that text.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters => new Dictionary<ParameterName, object>
        {
            { ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year" }
        };

        public PrefillDataCheckSummaryView(int financialYear, bool hasSeenNonLodgmentAdvice)
        {
            InitializeComponent();
            BindingContext = ViewModel = new PrefillDataCheckSummaryViewModel(AnalyticsContext, financialYear, hasSeenNonLodgmentAdvice);
            // Read here, after the view model exists, since the title comes from it.
            Title = ViewModel.PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Delegates unchanged to the view model and returns its task.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }
    }
}
