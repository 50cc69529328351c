/*
 * Builds the trip summary rows for one financial year from TripManager totals, filtered to the
 * trip use types the constructor picks from the client type. InitialiseData reads one set of
 * totals keyed by completeness, which gives the headline distance and the Incomplete and Private
 * rows. The grouped rows chosen by GroupByIndex go between those two. CreateListView hands the
 * same trip types to the list page, so its trips are filtered the same way as the summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Trip;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    /// <summary>
    /// The trip summary of the selected financial year for employee or business trips: the
    /// completed distance, the completed trips grouped by month, use, method or vehicle, and rows
    /// for the incomplete and the private trips. Each row opens its list.
    /// </summary>
    public class TripSummaryViewModel : BaseSummaryViewModel<TripSummaryViewModel>
    {
        private string _distanceTotal;

        public TripSummaryViewModel(Func<AnalyticsContext> analyticsContext, ClientType clientType) : base(analyticsContext, clientType)
        {
            // Sole traders get the sole-trader trip types and every other client type the employee
            // ones; the list is fixed for the life of the view model.
            TripTypes = clientType == ClientType.SoleTrader ? Values.Deductions.SoleTraderTripTypes : Values.Deductions.EmployeeTripTypes;
        }

        #region Properties

        public List<TripModel.TripUseType> TripTypes { get; }

        public string DistanceTotal
        {
            get => _distanceTotal;
            set => SetProperty(ref _distanceTotal, value);
        }

        /// <summary>
        /// The order matters: GroupByIndex 0, 1 and 2 pick month, use and method, and any other
        /// index falls through to vehicle.
        /// </summary>
        public List<string> GroupByOptions { get; } = new List<string> { "By month", "By use", "By method", "By vehicle" };

        #endregion

        #region Methods

        public override bool InitialiseData()
        {
            try
            {
                // Each total carries its completeness identifier in Value and the distance in
                // Value2. For the Incomplete and Private rows, Value3 holds the count shown in the
                // title.
                var totals = TripManager.Instance.GetDistancesByCompleteAndPrivate(FinancialYear, TripTypes).ToList();
                // When no complete total exists, FirstOrDefault gives Value2's default, which is
                // formatted like any other distance.
                DistanceTotal = totals.Where(x => x.Value == CompleteIdentifier).Select(x => x.Value2).FirstOrDefault().FormatDistance();

                var items = new List<ListItemTemplateModel>();
                var incomplete = totals.FirstOrDefault(x => x.Value == IncompleteIdentifier);
                if (incomplete != null)
                {
                    // The incomplete row shows a dash instead of a distance, passes no filter
                    // value, and comes first when present.
                    items.Add(CreateItem($"Incomplete ({incomplete.Value3})", "-", GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete, null));
                }

                switch (GroupByIndex)
                {
                    case 0:
                        // Each month's filter value is the first day of that month, e.g. a March
                        // 2023 group gets the title "March 2023" and the filter value 2023/03/01.
                        items.AddRange(TripManager.Instance.GetDistancesByMonth(FinancialYear, TripTypes)
                            .Select(x => CreateItem(x.Value.ToString("MMMM yyyy"), x.Value2.FormatDistance(), GeneralSummaryListItemModel.GeneralSummaryGroupType.Month, x.Value.ToString("yyyy/MM/01"))));
                        break;
                    case 1:
                        // Private trips are left out of the use grouping because they get their
                        // own row at the end.
                        items.AddRange(TripManager.Instance.GetDistancesByUseType(FinancialYear, TripTypes).Where(x => x.Value != TripModel.TripUseType.Private)
                            .Select(x => CreateItem(x.Value.GetDescription(), x.Value2.FormatDistance(), GeneralSummaryListItemModel.GeneralSummaryGroupType.Use, x.Value.ToString())));
                        break;
                    case 2:
                        items.AddRange(TripManager.Instance.GetDistancesByTrackingMethod(FinancialYear, TripTypes)
                            .Select(x => CreateItem(x.Value.GetDescription(), x.Value2.FormatDistance(), GeneralSummaryListItemModel.GeneralSummaryGroupType.Method, x.Value.ToString())));
                        break;
                    default:
                        // Vehicles are keyed by a string, which serves as both the row title and
                        // the filter value.
                        items.AddRange(TripManager.Instance.GetDistancesByVehicle(FinancialYear, TripTypes)
                            .Select(x => CreateItem(x.Value, x.Value2.FormatDistance(), GeneralSummaryListItemModel.GeneralSummaryGroupType.Vehicle, x.Value)));
                        break;
                }

                // The private row goes last, after the grouped rows, with its count in the title
                // and its distance as the value.
                var privateTrips = totals.FirstOrDefault(x => x.Value == PrivateIdentifier);
                if (privateTrips != null)
                {
                    items.Add(CreateItem($"Private ({privateTrips.Value3})", privateTrips.Value2.FormatDistance(), GeneralSummaryListItemModel.GeneralSummaryGroupType.Private, null));
                }

                // The rows are replaced as a whole, and only after every query succeeded. An
                // exception leaves the previous rows and DataStale as they were.
                ListItems = items;
                DataStale = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        protected override Page CreateListView(GeneralSummaryListItemModel model)
        {
            // The summary's trip types are written into the tapped row's model, so the list page
            // filters by the same types.
            model.TripTypes = TripTypes;
            return new TripSummaryListView(model);
        }

        #endregion
    }
}
