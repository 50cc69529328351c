/*
 * Lays out the trip summary over a TripSummaryViewModel made for the given client type. The
 * financial year text, the distance total and a grouping picker sit above the list content.
 * Loading the data is left to the view model through the IDataInitialisation members it forwards
 * to.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The trip summary of the selected financial year, grouped by month, use, method or vehicle.
    /// </summary>
    public class TripSummaryView : BaseContentPage<TripSummaryViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Trip Summary";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public TripSummaryView(ClientType clientType)
        {
            // Only SoleTrader gets the business title; every other client type shows "Trips".
            Title = clientType == ClientType.SoleTrader ? "Business trips" : "Trips";
            BindingContext = ViewModel = new TripSummaryViewModel(AnalyticsContext, clientType);

            // GroupByOptions is assigned once, not bound, so the picker does not see a replaced
            // options list. Only the index is bound, and Picker binds SelectedIndex two-way by
            // default, so choosing a group writes back to GroupByIndex.
            var groupBy = new Picker { Title = "Group", ItemsSource = ViewModel.GroupByOptions };
            groupBy.SetBinding(Picker.SelectedIndexProperty, nameof(TripSummaryViewModel.GroupByIndex));
            Content = DeductionViews.ListItemsContent(
                DeductionViews.BoundLabel(nameof(TripSummaryViewModel.FinancialYearText)),
                DeductionViews.BoundLabel(nameof(TripSummaryViewModel.DistanceTotal), FontAttributes.Bold),
                groupBy);
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}
