/*
 * Shows the trips that belong to one summary group (by month, use type, tracking method, vehicle,
 * or completion/private status) as a grouped list with distance totals. The constructor stores the
 * group description and works out the screen title. InitialiseData rebuilds the list when the data
 * is stale: it fetches trips through GetTripList and loads vehicle registrations. It then computes
 * the distance total and flattens the trips into group-header and trip rows through GetListItems
 * and GetCellFromTrip. Tapping a trip row opens that trip, and when it changes, OnDataChanged
 * marks this list stale and pops pages.
 */
using PRIBEZA.App.Converters;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class TripSummaryListViewModel : BaseViewModel<TripSummaryListViewModel>
    {
        private string _listTypeTitle;
        /// <summary>
        /// Backs DistanceTotal and stays null for the Incomplete group, which decides whether the
        /// header row is inserted and whether it shows "-".
        /// </summary>
        private string _expenseTotal;
        private ListItemTemplateModel _headerItem;
        private List<ListItemTemplateModel> _listItems;
        private ListItemTemplateModel _selectedItem;

        /// <summary>
        /// The title is computed here from ModelData, so it is ready before InitialiseData builds
        /// the header; a null modelData throws on the GroupType read.
        /// </summary>
        public TripSummaryListViewModel(Func<AnalyticsContext> analyticsContext, GeneralSummaryListItemModel modelData) : base(analyticsContext, null)
        {
            ModelData = modelData;
            ListTypeTitle = GetHeaderText(ModelData.GroupType, ModelData.GroupFilter);
        }

        public GeneralSummaryListItemModel ModelData { get; set; }

        public string ListTypeTitle
        {
            get => _listTypeTitle;
            set
            {
                _listTypeTitle = value;
                TriggerPropertyChanged();
            }
        }

        public string DistanceTotal
        {
            get => _expenseTotal;
            set
            {
                _expenseTotal = value;
                TriggerPropertyChanged();
            }
        }

        public ListItemTemplateModel HeaderItem
        {
            get => _headerItem;
            set
            {
                _headerItem = value;
                TriggerPropertyChanged();
            }
        }

        public List<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set
            {
                _listItems = value;
                TriggerPropertyChanged();
            }
        }
        /// <summary>
        /// When the item has a Tapped action, the selection is cleared first by a nested set with
        /// null, which stops there because null has no Tapped. The action then runs from the
        /// captured value, so the same row can be tapped again later.
        /// </summary>
        public ListItemTemplateModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                TriggerPropertyChanged();
                if (value?.Tapped != null)
                {
                    SelectedItem = null;
                    value.Tapped();
                }
            }
        }

        /// <summary>
        /// Maps vehicle primary key to registration text. It must be filled before GetListItems
        /// runs, because GetCellFromTrip reads it for the Month grouping.
        /// </summary>
        public Dictionary<Guid, string> VehicleRegistrations { get; set; }

        /// <summary>
        /// Returns false when already busy or not stale, and true after a rebuild or after a logged
        /// exception. The finally block clears IsBusy on every path, including the early return
        /// inside the try.
        /// </summary>
        public override bool InitialiseData()
        {
            if (IsBusy)
            {
                return false;
            }

            try
            {
                IsBusy = true;
                if (!DataStale)
                {
                    return false;
                }

                using (new PerfTimerLogger())
                {
                    // Newest trips come first, and GroupBy keeps keys in first-seen order, so
                    // groups also appear newest first.
                    var trips = GetTripList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter, ModelData.TripTypes).OrderByDescending(x => x.Date).ToList();

                    VehicleRegistrations = VehicleManager.Instance.GetAllVehicles().ToDictionary(x => x.PK, y => y.VehicleRegistration);

                    // Incomplete trips get no distance total, leaving DistanceTotal null.
                    if (ModelData.GroupType != GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
                    {
                        DistanceTotal = trips.Sum(x => x.TotalDistance).FormatDistance();
                    }

                    // The header is always built, but it only enters the list when a total exists.
                    HeaderItem = new ListItemTemplateModel
                    {
                        Title = ListTypeTitle,
                        DisplayValue = DistanceTotal ?? "-",
                        Template = ListItemTemplateModel.ItemTemplate.Header
                    };

                    var listItems = GetListItems(trips);

                    // For example, an Incomplete group leaves DistanceTotal null, so the list
                    // starts directly with the first group-header row.
                    if (DistanceTotal != null)
                    {
                        listItems.Insert(0, HeaderItem);
                    }

                    ListItems = listItems;
                    DataStale = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // DataStale is not cleared here, so the next call tries the rebuild again.
                Logging.LogError(ex, false);
                return true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The meaning of groupFilter depends on the group type: Month text is parsed by
        /// DateTime.Parse and throws on unparsable text, Use and Method expect enum names, and
        /// Vehicle is passed through unchanged. Private ignores tripTypes.
        /// </summary>
        public static IEnumerable<TripModel> GetTripList(int financialYear, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter, List<TripModel.TripUseType> tripTypes)
        {
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                var monthDate = DateTime.Parse(groupFilter);
                return TripManager.Instance.GetCompletedTripsForMonth(monthDate, tripTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Use)
            {
                if (Enum.TryParse(groupFilter, out TripModel.TripUseType tripEnum))
                {
                    return TripManager.Instance.GetCompletedTripsForUseType(financialYear, tripEnum);
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Method)
            {
                if (Enum.TryParse(groupFilter, out TripModel.TrackingMethod methodEnum))
                {
                    return TripManager.Instance.GetCompletedTripsForTrackingMethod(financialYear, methodEnum, tripTypes);
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Vehicle)
            {
                return TripManager.Instance.GetCompletedTripsForVehicle(financialYear, groupFilter, tripTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
            {
                return TripManager.Instance.GetIncompleteTrips(financialYear, tripTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete)
            {
                return TripManager.Instance.GetCompletedTripsNonPrivate(financialYear, tripTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
            {
                return TripManager.Instance.GetCompletedTripsPrivate(financialYear);
            }

            // Reached for an unmatched group type or when an enum name fails to parse, so the list
            // is empty rather than null.
            return new TripModel[0];
        }

        /// <summary>
        /// Flattens the grouped trips into one list where each group-header row is followed by its
        /// trip rows. For example, one April trip and two March trips ordered newest first give:
        /// April header, trip, March header, trip, trip.
        /// </summary>
        public List<ListItemTemplateModel> GetListItems(IEnumerable<TripModel> trips)
        {
            var tripListItem = new List<ListItemTemplateModel>();

            // Every trip cell is indented and keyed by its GroupHeader, and each
            // ListItemItemModelGroup supplies the ValueTotal used by its header row.
            var groups = trips.Select(item => GetCellFromTrip(item, ModelData.GroupType, true))
                .GroupBy(x => x.GroupHeader).Select(x => new ListItemItemModelGroup(x, x.Key, null)).ToList();

            foreach (var group in groups)
            {
                // Formats the group's distance total with the default thread culture, matching the
                // per-trip FormatDistance text.
                var distanceFormatter = new ValueToFormatStringConverter(ValueToFormatStringConverter.FormatType.Distance);
                tripListItem.Add(new ListItemTemplateModel
                {
                    Title = group.Title,
                    DisplayValue = distanceFormatter.Convert(group.ValueTotal, typeof(string), null, CultureInfo.DefaultThreadCurrentCulture).ToString(),
                    Value = group.ValueTotal,
                    IsGroupHeader = true,
                    Template = ListItemTemplateModel.ItemTemplate.GroupHeader
                });

                foreach (var item in group)
                {
                    tripListItem.Add(item);
                }
            }

            return tripListItem;
        }

        /// <summary>
        /// Produces the screen title for the group, mirroring the branches of GetTripList.
        /// </summary>
        private string GetHeaderText(GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter)
        {
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                // Month filters are shown as the full month name followed by the four-digit year.
                return DateTime.Parse(groupFilter).ToString("MMMM yyyy");
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Use)
            {
                if (Enum.TryParse(groupFilter, out TripModel.TripUseType tripEnum))
                {
                    return tripEnum.GetDescription();
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Method)
            {
                if (Enum.TryParse(groupFilter, out TripModel.TrackingMethod methodEnum))
                {
                    return methodEnum.GetDescription();
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Vehicle)
            {
                // The vehicle filter string is used as the title as given.
                return groupFilter;
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
            {
                return "Incomplete Trips";
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete)
            {
                return "Completed Trips";
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
            {
                return "Private Trips";
            }

            // Fallback for an unmatched group type or an enum name that fails to parse.
            return "Trips";
        }

        /// <summary>
        /// Builds one trip row. A Month list already covers a single month, so it subgroups by
        /// vehicle registration; every other list subgroups by month and year.
        /// </summary>
        private ListItemTemplateModel GetCellFromTrip(TripModel tripModel, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, bool indent)
        {
            var cell = new ListItemTemplateModel
            {
                Title = tripModel.DisplayDate,
                Description = tripModel.Description,
                Value = tripModel.TotalDistance,
                DisplayValue = tripModel.TotalDistance.FormatDistance(),
                Indent = indent,
                Template = ListItemTemplateModel.ItemTemplate.Trip,
                ShowChevron = true,
                Tapped = async () =>
                    await DeductionUtility.NavigateToTrip(new TripListItemModel { TripID = tripModel.PK, DataChangedCompletionHandler = () => { OnDataChanged(); ModelData.DataChangedCompletionHandler?.Invoke(); } })
            };

            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                // A trip with no vehicle id looks up Guid.Empty. If the key is missing,
                // GroupHeader stays unset and such trips share a null group key.
                if (VehicleRegistrations.ContainsKey(tripModel.VehicleId.GetValueOrDefault()))
                {
                    cell.GroupHeader = VehicleRegistrations[tripModel.VehicleId.GetValueOrDefault()];
                }
            }
            else
            {
                cell.GroupHeader = tripModel.Date.ToString("MMMM yyyy");
            }
            return cell;
        }

        /// <summary>
        /// Marks the list stale so the next InitialiseData rebuilds it. If the group now has no
        /// trips, the root navigation page is popped as well before the current page is popped.
        /// Exceptions are logged, not rethrown, and PopAsync is not awaited.
        /// </summary>
        private void OnDataChanged()
        {
            using (new PerfTimerLogger())
            {
                try
                {
                    DataStale = true;
                    if (!GetTripList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter, ModelData.TripTypes).Any())
                    {
                        AppNavigation.GetRootNavigationPage().PopAsync();
                    }

                    AppNavigation.PopCurrentPage();
                }
                catch (Exception ex)
                {
                    Logging.LogError(ex, false);
                }
            }
        }
    }
}
