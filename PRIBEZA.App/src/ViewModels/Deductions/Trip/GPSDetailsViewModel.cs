/*
 * Runs the detail screen for a GPS-recorded trip. It builds a new trip from the location points
 * gathered while recording, or loads a stored trip, and lets the user edit, save, cancel or delete
 * it. The constructor sets the new/existing flag and the commands, and InitialiseDataAsync then
 * fills the fields, reverse-geocoding coordinates where it can. A trip is either automatic
 * (recorded distance, geocoded or coordinate addresses) or manual (a typed per-trip distance), and
 * the IsManuallyEntered setter switches between the two. Save validates the fields, copies them
 * onto DataModel, persists it and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using DateTime = PRIBEZA.App.Utilities.DateUtilities.DateTime;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class GPSDetailsViewModel : BaseTripViewModel<GPSDetailsViewModel>
    {
        /// <summary>
        /// Upload records loaded only for existing trips. Save refuses a complete trip whose date
        /// falls in the financial year of any of these records. For new trips it stays null, so
        /// that check is skipped.
        /// </summary>
        private List<DeductionsUploadRecord> _invalidYearsDueToUpload;

        #region Private Variables

        /// <summary>
        /// Coordinates of the first and last recorded points, or of the stored trip, kept as text.
        /// They are shown as "lat,long" when no address can be resolved, and they are written to
        /// DataModel when the calculated address is blank.
        /// </summary>
        private string _startLocationLatitude;
        private string _startLocationLongitude;
        private string _endLocationLatitude;
        private string _endLocationLongitude;
        /// <summary>
        /// Geocoded or stored addresses, kept apart from the editable address fields so that
        /// switching back from manual to automatic can restore them.
        /// </summary>
        private string _calculatedStartAddress;
        private string _calculatedEndAddress;
        /// <summary>
        /// True only for an existing trip that DataModel does not report as incomplete. It makes
        /// the end address, reason and manual distance required, and it enables the upload-year
        /// check in Save.
        /// </summary>
        private bool _completeTrip;

        private ICommand _saveCommand;
        private ICommand _deleteCommand;
        private ICommand _cancelCommand;

        private bool _displayActivityIndicator;
        private bool _canDelete;
        private bool _isNewTrip;
        private string _vehicleName;
        private bool _displayCalculatedDistance;
        private bool _isAutomaticallyEntered;
        private bool _isManuallyEntered;
        private bool _isManualToggleEnabled;
        private ValidatableObject<GPSDetailsViewModel, string> _startAddress;
        private ValidatableObject<GPSDetailsViewModel, string> _endAddress;
        private decimal _calculatedDistance;
        private ValidatableObject<GPSDetailsViewModel, string> _tripDetails;
        private bool _recordReturnTrip;
        /// <summary>
        /// Starts true but is reassigned in the constructor to IsNewTrip, so stored trips open
        /// without the map.
        /// </summary>
        private bool _showMap = true;

        private decimal _totalDistance;
        private string _totalDistanceErrorMessage;
        private ValidatableObject<GPSDetailsViewModel, string> _manualDistance;
        /// <summary>
        /// Number of repeats of the trip. It multiplies the per-trip distance in
        /// CalculateTotalDistance and divides it back out in DeriveManualDistanceFromTotalDistance.
        /// </summary>
        private int _tripCount = 1;

        #endregion

        #region Public Properties

        /// <summary>
        /// Points copied from the location service for a new trip. The first and last points supply
        /// the start and end coordinates.
        /// </summary>
        public ExtendedObservableCollection<PRIBEZA.App.Models.Location> Locations { get; set; } = new ExtendedObservableCollection<PRIBEZA.App.Models.Location>();

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up state that does not need awaiting. The activity indicator switched on here stays
        /// visible until InitialiseDataAsync clears it in its finally block. Any exception is
        /// logged, not thrown, so the view model is still created with whatever was set before the
        /// failure.
        /// </summary>
        public GPSDetailsViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors, TripModel dataModel)
            : base(analyticsContext, announceAccessibilityErrors, dataModel)
        {
            try
            {
                DisplayActivityIndicator = true;
                // Must run before any step that reads StartAddress, EndAddress or the other
                // validatable fields, because those are null until created here.
                InitialiseValidatableObjects();
                // An empty primary key means the model has never been stored, which selects the
                // new-trip path in InitialiseDataAsync and the add analytics event in Save.
                IsNewTrip = dataModel.PK == Guid.Empty;
                ShowMap = IsNewTrip;

                // A missing VehicleId is looked up as its default value, and the null-conditional
                // leaves VehicleName null when no vehicle is found.
                VehicleName = VehicleManager.Instance.GetVehicle(DataModel.VehicleId.GetValueOrDefault())?.VehicleRegistration;

                // The async handlers are fire-and-forget from the command. Each of Save, Cancel
                // and Delete catches and logs its own exceptions.
                _saveCommand = new Command(async () => { await Save(); });
                _cancelCommand = new Command(async () => { await Cancel(); });
                _deleteCommand = new Command(async () => { await Delete(); });
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Creates the bound field wrappers. Each one is given this view model and its property
        /// name; the "Name.Value" change names handled in OnPropertyChanged match those names.
        /// </summary>
        private void InitialiseValidatableObjects()
        {
            // DateTime here is the aliased DateUtilities type, not System.DateTime, so "today"
            // comes from that utility.
            Date = new ValidatableObject<GPSDetailsViewModel, System.DateTime>(this, nameof(Date), DateTime.Now.Date);
            StartAddress = new ValidatableObject<GPSDetailsViewModel, string>(this, nameof(StartAddress));
            EndAddress = new ValidatableObject<GPSDetailsViewModel, string>(this, nameof(EndAddress));
            // Only TripDetails gets an explicit empty starting value. The address and manual
            // distance fields start with the wrapper's default.
            TripDetails = new ValidatableObject<GPSDetailsViewModel, string>(this, nameof(TripDetails), string.Empty);
            ManualDistance = new ValidatableObject<GPSDetailsViewModel, string>(this, nameof(ManualDistance));
        }

        /// <summary>
        /// Chooses the new or existing loading path and reports success. It returns false only if
        /// an exception escapes those methods, which themselves catch and log, so in practice it
        /// usually returns true. The indicator is turned off in every case.
        /// </summary>
        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                if (IsNewTrip)
                {
                    await InitialiseNewTrip();
                }
                else
                {
                    await InitialiseExistingTrip();
                }
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return false;
            }
            finally
            {
                DisplayActivityIndicator = false;
            }
        }

        /// <summary>
        /// Builds a fresh automatic trip from the location service's recorded data. Distance comes
        /// from the service total, and addresses come from reverse-geocoding the first and last
        /// points. If either address fails, it falls back to coordinate text and tells the user.
        /// </summary>
        private async Task InitialiseNewTrip()
        {
            try
            {
                // New trips are never treated as complete, so the stricter required-field checks
                // and the upload-year check do not apply to them.
                _completeTrip = false;
                IsAutomaticallyEntered = true;
                // _isManuallyEntered is already false here, so this setter returns at once and
                // none of its address or distance side effects run.
                IsManuallyEntered = false;
                IsManualToggleEnabled = true;
                DisplayCalculatedDistance = true;

                // The service distance is divided by 1000 and rounded to two places to give the
                // per-trip value shown as the calculated distance.
                CalculatedDistance = Convert.ToDecimal(Math.Round((ServiceUtilities.Location.LocationUpdatesDistance / 1000), 2));
                CalculateTotalDistance();

                // The points are copied before the reset. Resetting first would leave this trip
                // with no points, and not resetting would carry them into the next recording.
                Locations.AddRange(ServiceUtilities.Location.LocationUpdates);
                ServiceUtilities.Location.ResetLocationUpdates();

                // With no points, the addresses stay empty and the map is hidden.
                // IsStartAddressValid will then block saving until the user switches to manual
                // entry and types a start location.
                if (Locations.Any())
                {
                    // Cleared when either end fails to geocode, so the user sees one message
                    // covering both lookups.
                    var addressResolvedFromCoordinates = true;
                    var startLocation = Locations.First();
                    _startLocationLatitude = startLocation.Latitude.ToString();
                    _startLocationLongitude = startLocation.Longitude.ToString();

                    _calculatedStartAddress = await GetAddress(startLocation.Latitude, startLocation.Longitude);

                    // GetAddress returns an empty string on failure. Whitespace is therefore the
                    // failure signal here, and the coordinate pair is shown instead, for example
                    // "-33.86,151.2".
                    if (string.IsNullOrWhiteSpace(_calculatedStartAddress))
                    {
                        addressResolvedFromCoordinates = false;
                        StartAddress.Value = _startLocationLatitude + ',' + _startLocationLongitude;
                    }
                    else
                    {
                        StartAddress.Value = _calculatedStartAddress;
                    }

                    // Same Android pause as the one before the end-address lookup when loading a
                    // stored trip.
                    if (DeviceUtilities.IsAndroid)
                    {
                        await Task.Delay(2000);
                    }

                    var endLocation = Locations.Last();
                    _endLocationLatitude = endLocation.Latitude.ToString();
                    _endLocationLongitude = endLocation.Longitude.ToString();

                    _calculatedEndAddress = await GetAddress(endLocation.Latitude, endLocation.Longitude);
                    if (string.IsNullOrWhiteSpace(_calculatedEndAddress))
                    {
                        addressResolvedFromCoordinates = false;
                        EndAddress.Value = _endLocationLatitude + ',' + _endLocationLongitude;
                    }
                    else
                    {
                        EndAddress.Value = _calculatedEndAddress;
                    }

                    // The indicator is cleared before the awaited dialog so it is not left
                    // spinning behind the message.
                    if (!addressResolvedFromCoordinates)
                    {
                        DisplayActivityIndicator = false;
                        await Dialog.ShowMessageDialog(MessageResources.MSG0025.GetMessage());
                        return;
                    }
                }
                else
                {
                    ShowMap = false;
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                DisplayActivityIndicator = false;
                ShowMap = false;
            }
        }

        /// <summary>
        /// Loads a stored trip into the screen. It decides read-only and delete rights from upload
        /// state, and fills every field from DataModel. Stored coordinates that lack an address are
        /// geocoded, and a successful lookup replaces them with the address. Any such correction,
        /// or the Work-trip claim flag fix, is saved straight back through TripManager.
        /// </summary>
        private async Task InitialiseExistingTrip()
        {
            try
            {
                //Set edit mode based on if the trip is uploaded or not, not if trip is on device
                ReadOnlyMode = DeductionsUploadUtilities.IsTripLocked(DataModel.PK);
                // A locked trip can still be deleted if it was incomplete when it was uploaded.
                CanDelete = !ReadOnlyMode || DeductionsUploadUtilities.WasTripIncompleteAtUpload(DataModel.PK);

                _invalidYearsDueToUpload = DeductionsUploadRecordManager.Instance.RetrieveAllUploadRecords();

                _completeTrip = !DataModel.IsIncomplete();
                // Set by any change made to DataModel during loading. Only then is the model saved
                // at the end.
                var tripCorrected = false;
                if (!DataModel.CanClaimFlag && DataModel.TripType == TripModel.TripUseType.Work)
                {
                    // fix trips that were incorrectly recorded
                    DataModel.CanClaimFlag = true;
                    tripCorrected = true;
                }
                IsAutomaticallyEntered = !DataModel.IsManualProcess;
                // When IsManualProcess is true, this setter runs its full switch: it hides the map
                // and derives a manual distance from the totals, which are not loaded yet. The
                // ManualDistance value assigned further down replaces what is derived here.
                IsManuallyEntered = DataModel.IsManualProcess;
                DisplayCalculatedDistance = !DataModel.IsManualProcess;

                // The IsAutomaticallyEntered getter also returns true in read-only mode. After the
                // setter above stored false, the UI is told to re-read it so a locked manual trip
                // shows as read-only automatic.
                if (DataModel.IsManualProcess && ReadOnlyMode)
                {
                    TriggerPropertyChanged(nameof(IsAutomaticallyEntered));
                }

                Date.Value = DataModel.Date;
                TripType = DataModel.TripType.GetDescription();
                IsManualToggleEnabled = !DataModel.IsManualProcess;
                TripDetails.Value = DataModel.Description;
                TravelClaim = DataModel.CanClaimFlag;
                // The claim option is shown when non-deductible trips can be recorded, or for a
                // self-education trip that is not claimable.
                ShowTravelClaim = CanRecordNonDeductibleTrips || (DataModel.TripType == TripModel.TripUseType.SelfEducation && !DataModel.CanClaimFlag);
                RecordReturnTrip = DataModel.ReturnTripFlag;

                // The RecordReturnTrip and TripCount setters recompute TotalDistance before the
                // per-trip distance is loaded. The CalculateTotalDistance call near the end
                // recomputes it once everything is in place.
                TotalDistance = DataModel.TotalDistance;
                TripCount = DataModel.MultiTripCounter;

                if (!DataModel.IsManualProcess)
                {
                    CalculatedDistance = DataModel.CalculatedDistance;
                    // A stored address wins. Otherwise the stored coordinates are
                    // reverse-geocoded.
                    if (!string.IsNullOrWhiteSpace(DataModel.StartLocation))
                    {
                        _calculatedStartAddress = DataModel.StartLocation;
                        StartAddress.Value = _calculatedStartAddress;
                    }
                    else
                    {
                        _calculatedStartAddress = await GetAddress(DataModel.StartLatitude.StringToDouble(), DataModel.StartLongtitude.StringToDouble());

                        if (string.IsNullOrWhiteSpace(_calculatedStartAddress))
                        {
                            _startLocationLatitude = DataModel.StartLatitude;
                            _startLocationLongitude = DataModel.StartLongtitude;
                            StartAddress.Value = _startLocationLatitude + ',' + _startLocationLongitude;
                        }
                        else
                        {
                            // On success the coordinates are cleared and the address is kept
                            // instead, and the trip is marked for saving so the lookup is not
                            // repeated on later opens.
                            DataModel.StartLatitude = string.Empty;
                            DataModel.StartLongtitude = string.Empty;
                            StartAddress.Value = _calculatedStartAddress;
                            tripCorrected = true;
                        }

                        // Written on both paths, so after a failed lookup StartLocation holds the
                        // coordinate text. Only the success path marks the trip as corrected.
                        DataModel.StartLocation = StartAddress.Value;
                    }

                    if (!string.IsNullOrWhiteSpace(DataModel.EndLocation))
                    {
                        _calculatedEndAddress = DataModel.EndLocation;
                        EndAddress.Value = _calculatedEndAddress;
                    }
                    else if (!string.IsNullOrWhiteSpace(DataModel.EndLatitude))
                    {
                        if (DeviceUtilities.IsAndroid)
                        {
                            // Added delay to android for geocoder to function properly. 
                            await Task.Delay(2000);
                        }
                        _calculatedEndAddress = await GetAddress(DataModel.EndLatitude.StringToDouble(), DataModel.EndLongtitude.StringToDouble());

                        if (string.IsNullOrWhiteSpace(_calculatedEndAddress))
                        {
                            _endLocationLatitude = DataModel.EndLatitude;
                            _endLocationLongitude = DataModel.EndLongtitude;
                            EndAddress.Value = _endLocationLatitude + ',' + _endLocationLongitude;
                        }
                        else
                        {
                            DataModel.EndLatitude = string.Empty;
                            DataModel.EndLongtitude = string.Empty;
                            EndAddress.Value = _calculatedEndAddress;
                            tripCorrected = true;
                        }

                        DataModel.EndLocation = EndAddress.Value;
                    }
                }
                else
                {
                    // A manual trip shows its stored distance and typed addresses as they are,
                    // with no geocoding.
                    ManualDistance.Value = DataModel.ManualDistance.ToString();
                    StartAddress.Value = DataModel.StartLocation;
                    EndAddress.Value = DataModel.EndLocation;
                }

                CalculateTotalDistance();

                // save fixed trips so the fix doesn't perpetuate
                if (tripCorrected) {
                    TripManager.Instance.SaveTrip(DataModel);
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates, copies the screen state onto DataModel, persists it, records analytics and
        /// closes the screen. Each validation failure is announced for accessibility and nothing is
        /// saved. The changed check runs before DataModel is overwritten, because HasUpdated
        /// compares the screen against the stored values.
        /// </summary>
        public async Task Save()
        {
            try
            {
                // Only complete existing trips are blocked here. Date.Value.FinancialYear() is
                // compared with each upload record's FinancialYear.
                if (_completeTrip && _invalidYearsDueToUpload != null &&  _invalidYearsDueToUpload.Any(x=>x.FinancialYear.Equals(Date.Value.FinancialYear())))
                {
                    await AnnounceAccessibilityErrors("Unable to save, error is detected.");
                    return;
                }

                // The || chain stops at the first failure, so validators after it are not run and
                // keep their earlier error state until the next save or edit.
                if (!IsManualDistanceValid() || !IsTotalDistanceValid() || !IsTripDetailsValid() || !IsStartAddressValid() || !IsEndAddressValid() || !ValidateTripDate())
                {
                    await AnnounceAccessibilityErrors("Unable to save, error is detected.");
                    return;
                }

                var hasUpdated = IsNewTrip || HasUpdated();
                var tripUseType = TripType.GetEnumFromString<TripModel.TripUseType>();
                // The client type is taken from the parsed trip type before the empty-type
                // fallback below, so a blank type gets whatever GetClientType returns for that
                // parse.
                var clientType = GetClientType(tripUseType);

                DataModel.ClientType = clientType;
                DataModel.Date = Date.Value;
                DataModel.ReturnTripFlag = RecordReturnTrip;
                DataModel.MultiTripCounter = TripCount;
                DataModel.Description = TripDetails.Value;
                DataModel.CanClaimFlag = TravelClaim;
                DataModel.TotalDistance = TotalDistance;
                DataModel.IsManualProcess = IsManuallyEntered;
                if (string.IsNullOrWhiteSpace(TripType))
                {
                    // if user did not select a Trip Type in the UI, trip type will be null. But it is a required DataModel field in the sqlite database - so just set it to 'Work' to avoid crashes down the track
                    DataModel.TripType = TripModel.TripUseType.Work;
                }
                else
                {
                    DataModel.TripType = tripUseType;
                }

                // Automatic trips store the calculated distance and, for each end, either the
                // geocoded address or the raw coordinates, never both from here. Manual trips
                // store the typed distance and address text.
                if (IsAutomaticallyEntered)
                {
                    DataModel.CalculatedDistance = CalculatedDistance;

                    if (!string.IsNullOrWhiteSpace(_calculatedStartAddress))
                    {
                        DataModel.StartLocation = _calculatedStartAddress;
                    }
                    else
                    {
                        DataModel.StartLatitude = _startLocationLatitude;
                        DataModel.StartLongtitude = _startLocationLongitude;
                    }

                    if (!string.IsNullOrWhiteSpace(_calculatedEndAddress))
                    {
                        DataModel.EndLocation = _calculatedEndAddress;
                    }
                    else
                    {
                        DataModel.EndLatitude = _endLocationLatitude;
                        DataModel.EndLongtitude = _endLocationLongitude;
                    }
                }
                else
                {
                    // The manual text is converted with StringToDecimal. IsManualDistanceValid has
                    // already checked its format and range when manual mode is on.
                    DataModel.ManualDistance = ManualDistance.Value.StringToDecimal();

                    DataModel.StartLocation = StartAddress.Value;

                    DataModel.EndLocation = EndAddress.Value;
                }

                // Awaited before SaveTrip, so any warning is dealt with before the trip is
                // persisted.
                await DisplayWarningMessagesOnSave();

                TripManager.Instance.SaveTrip(DataModel);

                // Analytics and the backup reminder are skipped when an existing trip is saved
                // with no detected change. A new trip always counts as updated.
                if (hasUpdated)
                {
                    SendAnalyticsForRecordEvents(IsNewTrip ? EventName.GPSTripAdd : EventName.GPSTripUpdate);
                    await NotificationManager.ScheduleBackupNotification();
                }

                // if this screen was opened from the RecordTripViewModel, closing this screen means the RecordTripViewModel should also close - this prevents the user from having to hit 'record trip' -> 'record GPS trip' -> save (which then brings them back to 'record trip') -> save (back to original list)
                if (DataModel.DataChangedCompletionHandler != null)
                {
                    DataModel.DataChangedCompletionHandler();
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Sends one analytics event with client type, source, return flag and trip count. For a
        /// cancel or delete of a stored trip, the values come from DataModel. Otherwise, including
        /// any event on a new trip, the current screen values are used. For example, cancelling an
        /// edited stored trip reports its saved count, not the edited one.
        /// </summary>
        private void SendAnalyticsForRecordEvents(EventName eventName)
        {
            var tripItemOrDeleteCancel = DataModel.PK != Guid.Empty && (eventName == EventName.GPSTripCancel || eventName == EventName.GPSTripDelete);
            var clientType = tripItemOrDeleteCancel ? DataModel.ClientType : GetClientType(TripType.GetEnumFromString<TripModel.TripUseType>());
            var isManualProcess = tripItemOrDeleteCancel ? DataModel.IsManualProcess : IsManuallyEntered;
            var returnTripFlag = tripItemOrDeleteCancel ? DataModel.ReturnTripFlag : RecordReturnTrip;
            var multiTripCounter = tripItemOrDeleteCancel ? DataModel.MultiTripCounter : TripCount;

            AnalyticsUtilities.SendEvent(AnalyticsContext, eventName, new Dictionary<ParameterName, object>
            {
                {ParameterName.ClientType, clientType == ClientType.SoleTrader ? "Sole Trader" : "Employee/General"},
                {ParameterName.Source, isManualProcess ? "Manual" : "Automatic"},
                {ParameterName.ReturnTrip, (returnTripFlag ? "Yes" : "No")},
                {ParameterName.Count, multiTripCounter}
            });
        }

        /// <summary>
        /// Leaves the screen, first asking for confirmation only when the trip is editable and
        /// something changed. Declining keeps the page open and sends no analytics.
        /// </summary>
        private async Task Cancel()
        {
            try
            {
                if (!ReadOnlyMode && HasUpdated())
                {
                    if (!await Dialog.ShowMessageDialog(MessageResources.MSG0024.GetMessage())) return;

                    SendAnalyticsForRecordEvents(EventName.GPSTripCancel);
                }

                await AppNavigation.PopCurrentPage();
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the trip, records the event, schedules the backup
        /// reminder and closes the screen the same way Save does. Analytics read DataModel after
        /// deletion, using the values still held in memory.
        /// </summary>
        private async Task Delete()
        {
            try
            {
                if (!await Dialog.ShowMessageDialog(MessageResources.MSG0023.GetMessage())) return;

                TripManager.Instance.DeleteTrip(DataModel);
                SendAnalyticsForRecordEvents(EventName.GPSTripDelete);
                await NotificationManager.ScheduleBackupNotification();

                if (DataModel.DataChangedCompletionHandler != null)
                {
                    DataModel.DataChangedCompletionHandler();
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Reverse-geocodes one point and returns the address, or an empty string when the status
        /// is not OK or the call throws. Callers rely on the empty string to fall back to
        /// coordinate text.
        /// </summary>
        private async Task<string> GetAddress(double latitude, double longitude)
        {
            try
            {
                var result = await Geocoding.ReverseGeocode(latitude, longitude);

                return result.Status == ReverseGeocodingStatus.OK ? result.Address : string.Empty;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Turns the current total back into a per-trip manual distance when switching to manual
        /// entry, writes it to the field with two decimals, and returns it. For example, a total of
        /// 75 with a return trip (2) and TripCount 3 gives 75 / 2 / 3 = 12.5, shown as "12.50".
        /// </summary>
        private decimal DeriveManualDistanceFromTotalDistance()
        {
            var manualDistance = ManualDistance.Value.StringToDecimal();

            // Try to recalculate total distance incase total distance has never been calculated.
            if (TotalDistance <= 0 || manualDistance > 0)
            {
                CalculateTotalDistance();
            }
            var recordCount = RecordReturnTrip ? 2 : 1;
            var repeatCount = TripCount;
            var newManualDistance = TotalDistance / recordCount / repeatCount;
            ManualDistance.Value = $"{newManualDistance:F2}";
            return newManualDistance;
        }

        /// <summary>
        /// Total = per-trip distance × (2 for a return trip, else 1) × TripCount. The per-trip
        /// distance is the typed manual value in manual mode and the recorded distance otherwise.
        /// For example, 12.5 with a return trip and TripCount 3 gives 75. It then refreshes the
        /// total-distance error message.
        /// </summary>
        private void CalculateTotalDistance()
        {
            try
            {
                var oneTripDistance = IsManuallyEntered ? ManualDistance.Value.StringToDecimal() : CalculatedDistance;
                var recordCount = RecordReturnTrip ? 2 : 1;
                var repeatCount = TripCount;
                TotalDistance = oneTripDistance * recordCount * repeatCount;
                IsTotalDistanceValid();
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Closes the screen, first asking when something changed. It returns false only when the
        /// user declines, and true otherwise, including when an exception is logged. Unlike Cancel,
        /// it does not check read-only mode and sends no analytics.
        /// </summary>
        public async Task<bool> HandleCancelChanges()
        {
            var result = true;

            try
            {
                if (HasUpdated())
                {
                    result = await Dialog.ShowMessageDialog(MessageResources.MSG0024.GetMessage());
                    if (!result) return result;

                    await AppNavigation.PopCurrentPage();
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }

            return result;
        }

        /// <summary>
        /// Reports whether the screen differs from DataModel. Addresses are always compared.
        /// Coordinates are compared only in automatic mode, after NullableStringToString on both
        /// sides. Total distance is compared only in manual mode, because the automatic total is
        /// derived. Any exception is logged and treated as unchanged.
        /// </summary>
        public bool HasUpdated()
        {
            try
            {
                var addressUpdated = DataModel.StartLocation != StartAddress.Value || DataModel.EndLocation != EndAddress.Value;

                if (IsAutomaticallyEntered)
                {
                    addressUpdated = addressUpdated
                                     || DataModel.StartLatitude.NullableStringToString() != _startLocationLatitude.NullableStringToString()
                                     || DataModel.StartLongtitude.NullableStringToString() != _startLocationLongitude.NullableStringToString()
                                     || DataModel.EndLatitude.NullableStringToString() != _endLocationLatitude.NullableStringToString()
                                     || DataModel.EndLongtitude.NullableStringToString() != _endLocationLongitude.NullableStringToString();
                }

                var manualTotalUpdated = !IsAutomaticallyEntered && DataModel.TotalDistance != TotalDistance;

                var updated = DataModel.Date.Date != Date.Value.Date
                       || DataModel.Description != TripDetails.Value
                       || DataModel.IsManualProcess != IsManuallyEntered
                       || manualTotalUpdated || DataModel.TripType != TripType.GetEnumFromString<TripModel.TripUseType>()
                       || DataModel.ReturnTripFlag != RecordReturnTrip
                       || DataModel.MultiTripCounter != TripCount
                       || DataModel.CanClaimFlag != TravelClaim
                       || addressUpdated;

                return updated;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// The start location is always required, even for new trips. Typed text must use the
        /// allowed characters, but geocoded text in automatic mode is exempt. The limit is 150
        /// characters. Each failure sets the field's message and invalid flag; success clears both.
        /// </summary>
        private bool IsStartAddressValid()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(StartAddress.Value))
                {
                    StartAddress.ErrorText = AppText.VAL0008.FormatWith("Start location", "GPS trip");
                    StartAddress.IsValid = false;
                    return false;
                }

                // Because of the emptiness check above, Value is known to be non-empty when these
                // checks run.
                if (IsManuallyEntered && !StartAddress.Value.IsOnlyAllowedCharacters())
                {
                    StartAddress.ErrorText = AppText.VAL0006.FormatWith("Start location", "GPS trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                    StartAddress.IsValid = false;
                    return false;
                }

                if (StartAddress.Value.Length > 150)
                {
                    StartAddress.ErrorText = AppText.VAL0007.FormatWith("Start location", 150);
                    StartAddress.IsValid = false;
                    return false;
                }

                StartAddress.ErrorText = string.Empty;
                StartAddress.IsValid = true;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                StartAddress.IsValid = false;
                return false;
            }
        }

        /// <summary>
        /// The end location is required only for a complete existing trip, so a new or unfinished
        /// trip may be saved without one. The null-conditional length check covers the empty value
        /// that is allowed here.
        /// </summary>
        private bool IsEndAddressValid()
        {
            try
            {
                if (!IsNewTrip && _completeTrip && string.IsNullOrWhiteSpace(EndAddress.Value))
                {
                    EndAddress.ErrorText = AppText.VAL0008.FormatWith("End location", "GPS trip");
                    EndAddress.IsValid = false;
                    return false;
                }

                if (IsManuallyEntered && !EndAddress.Value.IsOnlyAllowedCharacters())
                {
                    EndAddress.ErrorText = AppText.VAL0006.FormatWith("End location", "GPS trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                    EndAddress.IsValid = false;
                    return false;
                }

                if (EndAddress.Value?.Length > 150)
                {
                    EndAddress.ErrorText = AppText.VAL0007.FormatWith("End location", 150);
                    EndAddress.IsValid = false;
                    return false;
                }

                EndAddress.ErrorText = string.Empty;
                EndAddress.IsValid = true;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                EndAddress.IsValid = false;
                return false;
            }
        }

        /// <summary>
        /// The reason for travel follows the same required rule as the end location. Its character
        /// check applies in both modes, but only when text is present.
        /// </summary>
        private bool IsTripDetailsValid()
        {
            try
            {
                if (!IsNewTrip && _completeTrip && string.IsNullOrWhiteSpace(TripDetails.Value))
                {
                    TripDetails.ErrorText = AppText.VAL0008.FormatWith("Reason for travel", "GPS trip");
                    TripDetails.IsValid = false;
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(TripDetails.Value) && !TripDetails.Value.IsOnlyAllowedCharacters())
                {
                    TripDetails.ErrorText = AppText.VAL0006.FormatWith("Reason for travel", "GPS trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                    TripDetails.IsValid = false;
                    return false;
                }

                if (TripDetails.Value?.Length > 150)
                {
                    TripDetails.ErrorText = AppText.VAL0007.FormatWith("Reason for travel", 150);
                    TripDetails.IsValid = false;
                    return false;
                }

                TripDetails.ErrorText = string.Empty;
                TripDetails.IsValid = true;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                TripDetails.IsValid = false;
                return false;
            }
        }

        /// <summary>
        /// In automatic mode the field is always valid and its error is cleared. In manual mode a
        /// complete existing trip needs a value, the value must be a decimal number, and it must
        /// pass GeneralExpenseManager's distance check.
        /// </summary>
        public bool IsManualDistanceValid()
        {
            try
            {
                if (IsManuallyEntered)
                {
                    if (!IsNewTrip && _completeTrip && string.IsNullOrWhiteSpace(ManualDistance.Value))
                    {
                        ManualDistance.ErrorText = AppText.VAL0008.FormatWith("Total Km (manual)", "GPS trip");
                        ManualDistance.IsValid = false;
                        return false;
                    }

                    if (!string.IsNullOrWhiteSpace(ManualDistance.Value) && !ManualDistance.Value.IsStringDecimalNumber())
                    {
                        ManualDistance.ErrorText = AppText.VAL0009.FormatWith("Total Km (manual)", "GPS trip");
                        ManualDistance.IsValid = false;
                        return false;
                    }

                    if (!GeneralExpenseManager.IsDistanceValid(ManualDistance.Value.ToString()))
                    {
                        ManualDistance.ErrorText = AppText.VAL0018;
                        ManualDistance.IsValid = false;
                        return false;
                    }
                }

                ManualDistance.ErrorText = string.Empty;
                ManualDistance.IsValid = true;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                ManualDistance.IsValid = false;
                return false;
            }
        }

        /// <summary>
        /// Checks the rounded total with GeneralExpenseManager and sets only
        /// TotalDistanceErrorMessage; there is no IsValid flag for the total. In manual mode the
        /// larger of the rounded total and the rounded typed value is checked. For example, a typed
        /// 12.5 with a total of 75 checks 75.
        /// </summary>
        public bool IsTotalDistanceValid()
        {
            try
            {
                var roundedTotalDistance = Math.Round(TotalDistance, 2);
                var valueToValidate = roundedTotalDistance;
                if (IsManuallyEntered)
                {
                    valueToValidate = Math.Max(roundedTotalDistance, Math.Round(ManualDistance.Value.StringToDecimal(), 2));
                }
                if (!GeneralExpenseManager.IsDistanceValid(valueToValidate.ToString()))
                {
                    TotalDistanceErrorMessage = AppText.VAL0018;
                    return false;
                }

                TotalDistanceErrorMessage = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return false;
            }
        }

        #endregion

        #region Properties

        public ICommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                if (_saveCommand == value) return;
                _saveCommand = value;
                TriggerPropertyChanged(nameof(SaveCommand));
            }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (_deleteCommand == value) return;
                _deleteCommand = value;
                TriggerPropertyChanged(nameof(DeleteCommand));
            }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
            set
            {
                if (_cancelCommand == value) return;
                _cancelCommand = value;
                TriggerPropertyChanged(nameof(CancelCommand));
            }
        }

        public bool DisplayActivityIndicator
        {
            get { return _displayActivityIndicator; }
            set
            {
                if (_displayActivityIndicator == value) return;
                _displayActivityIndicator = value;
                TriggerPropertyChanged(nameof(DisplayActivityIndicator));
            }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set
            {
                if (_canDelete == value) return;
                _canDelete = value;
                TriggerPropertyChanged(nameof(CanDelete));
            }
        }

        public bool IsNewTrip
        {
            get { return _isNewTrip; }
            set
            {
                if (_isNewTrip == value) return;
                _isNewTrip = value;
                TriggerPropertyChanged(nameof(IsNewTrip));
            }
        }

        public bool ShowMap
        {
            get { return _showMap; }
            set
            {
                if (_showMap == value) return;
                _showMap = value;
                TriggerPropertyChanged(nameof(ShowMap));
            }
        }

        public string VehicleName
        {
            get { return _vehicleName; }
            set
            {
                if (_vehicleName == value) return;
                _vehicleName = value;
                TriggerPropertyChanged(nameof(VehicleName));
            }
        }

        public bool DisplayCalculatedDistance
        {
            get { return _displayCalculatedDistance; }
            set
            {
                if (_displayCalculatedDistance == value) return;
                _displayCalculatedDistance = value;
                TriggerPropertyChanged(nameof(DisplayCalculatedDistance));
            }
        }

        public bool IsAutomaticallyEntered
        {
            // A read-only trip always reads as automatic, whatever was last set, so its distance
            // and address fields display as in automatic mode.
            get { return _isAutomaticallyEntered || ReadOnlyMode; }
            set
            {
                if (_isAutomaticallyEntered == value) return;
                _isAutomaticallyEntered = value;
                TriggerPropertyChanged(nameof(IsAutomaticallyEntered));
            }
        }

        /// <summary>
        /// Switching modes is driven from this setter. Turning manual off restores the map for new
        /// trips, puts back the calculated addresses (or coordinate text), and recomputes the
        /// total. Turning manual on hides the map and derives the manual distance from the current
        /// total. Setting the same value does nothing.
        /// </summary>
        public bool IsManuallyEntered
        {
            get { return _isManuallyEntered; }
            set
            {
                if (_isManuallyEntered == value) return;
                _isManuallyEntered = value;
                IsAutomaticallyEntered = !_isManuallyEntered;
                DisplayCalculatedDistance = !_isManuallyEntered;

                if (IsAutomaticallyEntered)
                {
                    ShowMap = IsNewTrip;
                    // If both the calculated address and the coordinates are missing, this
                    // concatenation produces just ",".
                    StartAddress.Value = !string.IsNullOrWhiteSpace(_calculatedStartAddress)
                        ? _calculatedStartAddress
                        : _startLocationLatitude + ',' + _startLocationLongitude;
                    EndAddress.Value = !string.IsNullOrWhiteSpace(_calculatedEndAddress)
                        ? _calculatedEndAddress
                        : _endLocationLatitude + ',' + _endLocationLongitude;

                    CalculateTotalDistance();
                }
                else
                {
                    ShowMap = false;
                    DeriveManualDistanceFromTotalDistance();
                }

                TriggerPropertyChanged(nameof(IsManuallyEntered));
            }
        }

        public bool IsManualToggleEnabled
        {
            // The toggle is disabled in read-only mode regardless of the stored flag.
            get { return _isManualToggleEnabled && !ReadOnlyMode; }
            set
            {
                if (_isManualToggleEnabled == value) return;
                _isManualToggleEnabled = value;
                TriggerPropertyChanged(nameof(IsManualToggleEnabled));
            }
        }

        public ValidatableObject<GPSDetailsViewModel, string> StartAddress
        {
            get { return _startAddress; }
            // The wrapper setters raise no change event. Edits to Value are reported through
            // OnPropertyChanged as "StartAddress.Value" and similar names.
            set
            {
                if (_startAddress == value) return;
                _startAddress = value;
            }
        }

        public ValidatableObject<GPSDetailsViewModel, string> EndAddress
        {
            get { return _endAddress; }
            set
            {
                if (_endAddress == value) return;
                _endAddress = value;
            }
        }

        public decimal CalculatedDistance
        {
            get { return _calculatedDistance; }
            set
            {
                if (_calculatedDistance == value) return;
                _calculatedDistance = value;
                TriggerPropertyChanged(nameof(CalculatedDistance));
            }
        }

        public ValidatableObject<GPSDetailsViewModel, string> TripDetails
        {
            get { return _tripDetails; }
            set
            {
                if (_tripDetails == value) return;
                _tripDetails = value;
            }
        }

        /// <summary>
        /// Changing the return flag recomputes the total before notifying, so bindings read the new
        /// total.
        /// </summary>
        public bool RecordReturnTrip
        {
            get { return _recordReturnTrip; }
            set
            {
                if (_recordReturnTrip == value) return;
                _recordReturnTrip = value;
                CalculateTotalDistance();
                TriggerPropertyChanged(nameof(RecordReturnTrip));
            }
        }

        public decimal TotalDistance
        {
            get { return _totalDistance; }
            set
            {
                if (_totalDistance == value) return;
                _totalDistance = value;
                TriggerPropertyChanged(nameof(TotalDistance));
            }
        }

        public string TotalDistanceErrorMessage
        {
            get => _totalDistanceErrorMessage;
            set
            {
                if (_totalDistanceErrorMessage == value) return;
                _totalDistanceErrorMessage = value;
                TriggerPropertyChanged(nameof(TotalDistanceErrorMessage));
            }
        }

        public ValidatableObject<GPSDetailsViewModel, string> ManualDistance
        {
            get { return _manualDistance; }
            set
            {
                if (_manualDistance == value) return;
                _manualDistance = value;
            }
        }

        /// <summary>
        /// Changing the count recomputes the total in the same way.
        /// </summary>
        public int TripCount
        {
            get { return _tripCount; }
            set
            {
                if (_tripCount == value) return;
                _tripCount = value;
                CalculateTotalDistance();
                TriggerPropertyChanged(nameof(TripCount));
            }
        }

        #endregion

        
        #region Overrides

        /// <summary>
        /// Shows a one-time message when a manual, editable trip is first loaded with text outside
        /// the allowed characters. The setting is turned on before the dialog is queued, so the
        /// message appears once across trips. The dialog is posted to the main thread and not
        /// awaited.
        /// </summary>
        public void DisplayWarningMessagesOnLoad()
        {
            try
            {
                if (IsManuallyEntered && IsFirstLoad && !ReadOnlyMode && !Configuration.Settings.DisplayRecordWithInvalidFieldsMessage)
                {
                    if (UploadedFieldContainsInvalidCharacters())
                    {
                        Configuration.Settings.DisplayRecordWithInvalidFieldsMessage = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Dialog.ShowMessageDialog(MessageResources.MSG0121.GetMessage());
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// True if any of the reason, start or end text fails IsOnlyAllowedCharacters.
        /// </summary>
        private bool UploadedFieldContainsInvalidCharacters() =>
            !TripDetails.Value.IsOnlyAllowedCharacters() ||
            !StartAddress.Value.IsOnlyAllowedCharacters() ||
            !EndAddress.Value.IsOnlyAllowedCharacters();

        /// <summary>
        /// Revalidates fields as they change. Address text is first normalised and then checked.
        /// The other address is rechecked only if it already has text, so an untouched empty field
        /// does not show an error too early. A manual distance change also recomputes the total.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.OnPropertyChanged(sender, e);

                // if I don't do this, a newline character is added to start location (displayed on edit page) every time it's saved (then after second edit, error displays on both start location and end location)
                if (e.PropertyName == "StartAddress.Value")
                {
                    // Newlines become spaces and U+200E left-to-right marks are removed before
                    // validation, so multi-line geocoded text is stored on one line and passes the
                    // character checks.
                    StartAddress.Value = StartAddress.Value.Replace("\n", " ").Replace("\u200e", "");
                    IsStartAddressValid();
                    if (!string.IsNullOrWhiteSpace(EndAddress.Value))
                    {
                        IsEndAddressValid();
                    }
                }
                else if (e.PropertyName == "EndAddress.Value")
                {
                    EndAddress.Value = EndAddress.Value.Replace("\n", " ").Replace("\u200e", "");
                    IsEndAddressValid();
                    if (!string.IsNullOrWhiteSpace(StartAddress.Value))
                    {
                        IsStartAddressValid();
                    }
                }
                else if (e.PropertyName == "TripDetails.Value")
                {
                    IsTripDetailsValid();
                }
                else if (e.PropertyName == "ManualDistance.Value")
                {
                    // Validated before the total is recomputed, so the field error and the total
                    // error both reflect the new text.
                    IsManualDistanceValid();
                    CalculateTotalDistance();
                    TriggerPropertyChanged(nameof(OnPropertyChanged));
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }
        #endregion
    }
}
