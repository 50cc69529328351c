/*
 * Shows the incomplete trips as a header row followed by one row per trip, with the summed
 * distance shown both in the header and in IncompleteTripsTotalValue. InitialiseData rebuilds
 * ListItems only when the view model is not busy and DataStale is set, logging per-trip failures
 * so one bad trip drops only its row. Choosing a row through SelectedItem runs its Tapped action
 * and clears the selection. A tap navigates to the trip through DeductionUtility.NavigateToTrip
 * with OnDataChanged as the callback, and OnDataChanged marks the data stale and pops one page, or
 * two once no incomplete trips remain. NextButtonText and CompleteRecordsHeadingText are bindable
 * here but not assigned in this class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class UploadIncompleteTripItemsViewModel : BaseUploadViewModel<UploadIncompleteTripItemsViewModel>
    {
        #region Member Variables

        private string _nextButtonText;
        private string _incompleteTripsHeadingText;
        private string _incompleteTripsTotalValue;
        private string _completeRecordsHeadingText;
        private ObservableCollection<ListItemTemplateModel> _listItems;
        private ListItemTemplateModel _selectedItem;

        #endregion

        #region Properties

        public string NextButtonText
        {
            get => _nextButtonText;
            set
            {
                _nextButtonText = value;
                TriggerPropertyChanged(nameof(NextButtonText));
            }
        }
        public string IncompleteTripsHeadingText
        {
            get => _incompleteTripsHeadingText;
            set
            {
                _incompleteTripsHeadingText = value;
                TriggerPropertyChanged(nameof(IncompleteTripsHeadingText));
            }
        }
        public string IncompleteTripsTotalValue
        {
            get => _incompleteTripsTotalValue;
            set
            {
                _incompleteTripsTotalValue = value;
                TriggerPropertyChanged(nameof(IncompleteTripsTotalValue));
            }
        }
        public string CompleteRecordsHeadingText
        {
            get => _completeRecordsHeadingText;
            set
            {
                _completeRecordsHeadingText = value;
                TriggerPropertyChanged(nameof(CompleteRecordsHeadingText));
            }
        }

        /// <summary>
        /// Stays null until the first successful InitialiseData and is then replaced wholesale on
        /// each rebuild.
        /// </summary>
        public ObservableCollection<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set
            {
                _listItems = value;
                TriggerPropertyChanged(nameof(ListItems));
            }
        }

        public ListItemTemplateModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                TriggerPropertyChanged(nameof(SelectedItem));
                // A row with a Tapped action is deselected at once, which re-enters this setter
                // with null and stops there, and then its action runs, so the same row can be
                // chosen again. Rows without an action, such as the header, stay selected.
                if (value?.Tapped != null)
                {
                    SelectedItem = null;
                    value.Tapped();
                }
            }
        }

        #endregion
        #region Constructors

        public UploadIncompleteTripItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
            ModelData.CurrentState = DeductionsUploadModel.UploadFlowState.Summary;
        }
        #endregion

        #region Methods

        public override bool InitialiseData()
        {
            // Guards against re-entry; a false result means no rebuild happened.
            if (IsBusy)
            {
                return false;
            }
            try
            {
                IsBusy = true;
                // Fresh data returns false, and the finally block still clears IsBusy.
                if (!DataStale) return false;
                using (new PerfTimerLogger())
                {
                    // The newline splits the heading over two lines.
                    IncompleteTripsHeadingText = "Incomplete\ntrips";
                    var cells = new List<ListItemTemplateModel>();

                    // Sorted newest date first, then newest creation within a date.
                    var incompleteTrips = TripManager.Instance.GetIncompleteTrips(0).OrderByDescending(e => e.Date).ThenByDescending(e => e.CreatedDate);

                    // Summed as decimal; for example, trips of 12.5 and 7.5 give 20, which is then
                    // passed to FormatDistance.
                    decimal total = 0;

                    // Added to cells first, with its DisplayValue filled after the loop through
                    // this reference.
                    var header = new ListItemTemplateModel
                    {
                        Title = "Incomplete Trips",
                        IsHeader = true,
                        Template = ListItemTemplateModel.ItemTemplate.Header
                    };

                    cells.Add(header);

                    foreach (var trip in incompleteTrips)
                    {
                        // A failure on one trip is logged and the loop continues with the next.
                        try
                        {
                            total += trip.TotalDistance;

                            cells.Add(new ListItemTemplateModel
                            {
                                Title = trip.Date.ToString("dd MMMM yyyy"),
                                Description = trip.Description,
                                Id = trip.PK,
                                Value = trip.TotalDistance,
                                DisplayValue = trip.TotalDistance.FormatDistance(),
                                Tapped = async () =>
                                {
                                    try
                                    {
                                        // Each row's callback captures its own trip through the
                                        // foreach variable, so OnDataChanged receives the trip
                                        // that was opened.
                                        await DeductionUtility.NavigateToTrip(new TripListItemModel { TripID = trip.PK, DataChangedCompletionHandler = new Action(() => OnDataChanged(trip)) });
                                    }
                                    catch (Exception e)
                                    {
                                        Logging.LogError(e);
                                    }
                                }

                            });
                        }
                        catch (Exception e)
                        {
                            Logging.LogError(e);
                        }
                    }
                    // Formatted once and reused for the header, so both places show the same text.
                    IncompleteTripsTotalValue = total.FormatDistance();

                    header.DisplayValue = IncompleteTripsTotalValue;

                    // Cleared only after every row has been built, just before the new collection
                    // is published.
                    DataStale = false;

                    ListItems = new ObservableCollection<ListItemTemplateModel>(cells);

                    return true;
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return false;

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Being async void, it has nothing a caller could await, so errors are caught and logged
        /// here.
        /// </summary>
        public async void OnDataChanged(TripModel trip)
        {
            using (new PerfTimerLogger())
            {
                try
                {
                    DataStale = true;
                    // Pops are awaited in order: the first leaves the trip page, and if the count
                    // reaches zero the second also leaves this now-empty list.
                    await AppNavigation.PopCurrentPage();
                    if (TripManager.Instance.CountIncompleteTrips(0) == 0)
                    {
                        await AppNavigation.PopCurrentPage();
                    }
                }
                catch (Exception e)
                {
                    Logging.LogError(e);
                }
            }
        }
        #endregion
    }
}
