/*
 * Lays out the trip list for one summary group over a TripSummaryListViewModel and hands the
 * IDataInitialisation members straight to that view model. The title is read from ListTypeTitle
 * once, during construction, not bound, so later changes to ListTypeTitle do not reach the page
 * title.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The trips of one summary group under their month or vehicle headings; tapping one opens it.
    /// </summary>
    public class TripSummaryListView : BaseContentPage<TripSummaryListViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Trip List";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public TripSummaryListView(GeneralSummaryListItemModel model)
        {
            BindingContext = ViewModel = new TripSummaryListViewModel(AnalyticsContext, model);
            Title = ViewModel.ListTypeTitle;
            Content = DeductionViews.ListItemsContent();
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Passes the retry command and options through unchanged and returns the view model's own
        /// task, so its result and any failure come straight from the view model.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}
