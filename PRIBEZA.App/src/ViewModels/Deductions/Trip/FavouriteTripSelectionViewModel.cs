/*
 * Shows the user's favourite trips as a list where they can toggle an edit mode, unfavourite
 * entries, or tap one to start a new trip from it. InitialiseData builds the cells from
 * TripManager only while DataStale is set. It wires each cell's delete and tap commands to
 * DeleteTrip and SelectTrip, and both commands can only execute while IsBusy is false. SelectTrip
 * copies the stored trip through CreateTripFromFavourite, using the vehicle from ModelData, and
 * navigates to the copy; the copy's completion handler, OnNewTripAdded, later pops the navigation
 * stack back. OnTripModified marks the data stale and pops pages, and DeleteTrip removes a cell
 * and closes the page once the list is empty.
 */
using System;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Deductions.Trip;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class FavouriteTripSelectionViewModel : BaseViewModel<FavouriteTripSelectionViewModel>
    {
        private ICommand _editCommand;

        private ObservableCollection<FavouriteTripCellModel> _listItems;

        private bool _isEditing;

        public TripListItemModel ModelData { get; set; }

        /// <summary>
        /// The model's VehicleID is assigned to every trip created from a favourite on this page.
        /// </summary>
        public FavouriteTripSelectionViewModel(Func<AnalyticsContext> analyticsContext, TripListItemModel model) : base(analyticsContext)
        {
            _editCommand = new Command(Edit);

            this.ModelData = model;
        }

        public ICommand EditCommand
        {
            get => _editCommand;

            set
            {
                _editCommand = value;
                TriggerPropertyChanged(nameof(EditCommand));
            }
        }

        public ObservableCollection<FavouriteTripCellModel> ListItems
        {
            get => _listItems;
            set
            {
                _listItems = value;
                TriggerPropertyChanged(nameof(ListItems));
            }
        }
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                _isEditing = value;
                TriggerPropertyChanged(nameof(IsEditing));
            }
        }
        /// <summary>
        /// Returns false when a load is already running or the data is not stale, so nothing is
        /// rebuilt. Returns true after a rebuild, and also after a logged exception. The finally
        /// block clears IsBusy on every path, including the early return.
        /// </summary>
        public override bool InitialiseData()
        {
            if (IsBusy)
                return false;
            try
            {
                IsBusy = true;

                if (!DataStale)
                    return false;

                var favouriteTrips = TripManager.Instance.GetFavouriteTrips();
                // Cells are ordered oldest favourite first. The CanExecute lambdas read IsBusy
                // each time they are evaluated, not when the cell is created.
                var listItems = favouriteTrips.OrderBy(x => x.CreatedDate).Select(x => new FavouriteTripCellModel(x)
                {
                    DeleteCommand = new Command<FavouriteTripCellModel>(DeleteTrip, _ => !IsBusy),
                    TappedCommand = new Command<FavouriteTripCellModel>(async _ => await SelectTrip(_), _ => !IsBusy)
                });

                this.ListItems = new ObservableCollection<FavouriteTripCellModel>(listItems);

                // Clearing the flag means later calls skip the reload until OnTripModified sets it
                // again.
                DataStale = false;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void Edit()
        {
            try
            {
                IsEditing = !IsEditing;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }


        public async Task SelectTrip(FavouriteTripCellModel cellModel)
        {
            try
            {
                // While in edit mode, taps do nothing, so the only possible action is deleting.
                if (IsEditing)
                    return;

                IsBusy = true;
                TripModel model = cellModel.ModelData;
                // ModelData.VehicleID, not the favourite's own vehicle, becomes the new trip's
                // vehicle.
                await DeductionUtility.NavigateToTrip(CreateTripFromFavourite(model.PK, ModelData.VehicleID));
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Turns a stored favourite into a fresh trip. PK is reset to the empty Guid, the date is
        /// set to now, the vehicle is overwritten even when vehicleId is null, and the favourite
        /// flag is cleared. LoadedFromFavourite marks where the trip came from.
        /// </summary>
        public  TripModel CreateTripFromFavourite(Guid tripId, Guid? vehicleId)
        {
            TripModel newFavouriteTrip = TripManager.Instance.GetTrip(tripId);
            newFavouriteTrip.PK = default(Guid);
            newFavouriteTrip.Date = DateUtilities.DateTime.Now;
            newFavouriteTrip.VehicleId = vehicleId;
            newFavouriteTrip.IsFavourite = false;
            newFavouriteTrip.LoadedFromFavourite = true;
            // When the new trip reports its data change, OnNewTripAdded runs and unwinds
            // navigation.
            newFavouriteTrip.DataChangedCompletionHandler = OnNewTripAdded;
            return newFavouriteTrip;
        }

        /// <summary>
        /// This is async void, so failures are logged here because no caller can await them. It
        /// pops the trip page, and if this list is now on top it pops that as well.
        /// </summary>
        public async void OnNewTripAdded()
        {
            try
            {
                await AppNavigation.PopCurrentPage();

                if (AppNavigation.CurrentPage.GetType() == typeof(FavouriteTripSelectionView))
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        public void OnTripModified()
        {
            try
            {
                DataStale = true;
                //Also pop the previous page if no more favourites left to select
                if (!TripManager.Instance.GetFavouriteTrips().Any())
                {
                    AppNavigation.PopPreviousPage();
                }

                AppNavigation.PopCurrentPage();
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }

        }

        public async void DeleteTrip(FavouriteTripCellModel cellModel)
        {
            try
            {
                // Nothing changes unless the user confirms the dialog.
                if (await Dialog.ShowMessageDialog(MessageResources.MSG0160.GetMessage(), true))
                {
                    IsBusy = true;
                    // Only the favourite flag is cleared, looked up by the cell's Id.
                    TripManager.Instance.SetFavouriteTrip(cellModel.Id, false);
                    AnalyticsUtilities.SendEvent(AnalyticsContext,EventName.PointToPointTripUnfavourite);
                    await NotificationManager.ScheduleBackupNotification();
                    // The Contains check covers a cell that is already gone from the list.
                    // Removing the last cell closes the page.
                    if (ListItems.Contains(cellModel))
                    {
                        ListItems.Remove(cellModel);

                        if (ListItems.Count == 0)
                        {
                            AppNavigation.PopCurrentPage();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
