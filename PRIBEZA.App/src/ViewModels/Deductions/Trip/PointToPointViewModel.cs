/*
 * Backs the screen where a point-to-point trip is recorded or edited. The distance comes from a
 * directions lookup between a chosen start and end location, or from a distance the user types in.
 * The one-way distance is multiplied by 2 for a return trip and by the trip count to give the
 * total. Property setters chain into each other: changing an address, the mode, the return flag,
 * the count or the manual km re-runs validation and recomputes the total. For a stored trip or one
 * loaded from a favourite, Initialise schedules PopulateScreen to copy the TripModel onto the
 * screen. Save validates every field, copies the screen back with PopulateDataModel and persists
 * through TripManager; Delete and Cancel confirm with the user before leaving the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Trip;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    /// <summary>
    /// Keeps screen state in its own fields and copies it to and from the shared DataModel only in
    /// PopulateScreen and PopulateDataModel, so the stored trip changes only when Save or
    /// PopulateScreen writes to it.
    /// </summary>
    public class PointToPointViewModel : BaseTripViewModel<PointToPointViewModel>
    {
        /// <summary>
        /// Guards the loading overlay so DisplayLoadingSpinner shows it and HideLoadingSpinner
        /// hides it at most once per pair, even when GetShortestRoute's error branches and its
        /// finally block both call HideLoadingSpinner.
        /// </summary>
        private bool _isSpinnerDisplaying;
        /// <summary>
        /// Coordinates are kept as strings. PopulateScreen fills them only when a stored coordinate
        /// could not be reverse geocoded, and HasUpdated compares them with the stored strings.
        /// </summary>
        private string _endLongitude;
        private string _startLongitude;
        private string _endLatitude;
        private string _startLatitude;
        private bool _displaySpinner;
        private bool _isUpdateTrip;
        private bool _isAddressEntered;
        private bool _isCompleteTrip;
        /// <summary>
        /// Trip total in km, equal to the one-way distance times the return multiplier times the
        /// trip count; it is written by CalculateTotalDistance and by PopulateScreen.
        /// </summary>
        private decimal _totalDistance;
        private bool _isManual;
        private bool _isAuto;
        private bool _isMapVisible = true;
        private bool _isFavouriteTrip;
        private bool _isSaveFavouriteTripVisible;
        private string _errorMsgStartAddress;
        private string _errorMsgEndAddress;
        private string _errorMsgManualKm;
        private string _errorMsgTotalKm;
        private string _vehicleName;
        private ValidatableObject<PointToPointViewModel, string> _reasonForTravel;
        private bool _isReturnTrip;
        private string _manualKm;
        private string _displayTotalKm;
        /// <summary>
        /// Number of identical trips being recorded; it multiplies the total and hides the
        /// save-as-favourite option for any value other than 1.
        /// </summary>
        private int _multiTripCounter;
        private bool _showMultipleTrips;
        private bool _isStartAddressValid = true;
        private bool _isEndAddressValid = true;
        private string _startAddress = string.Empty;
        private string _endAddress = string.Empty;
        private bool _isStartAddressFound;
        private bool _isEndAddressFound;
        /// <summary>
        /// One-way route distance in km from the directions lookup, rounded to two decimals; it is
        /// zero whenever either address is missing or the lookup fails.
        /// </summary>
        private decimal _calculatedDistance;
        private string _tripDistance = 0.0m.FormatDistance();
        /// <summary>
        /// Place ids from the location search; when set, GetShortestRoute sends the id instead of
        /// the address text.
        /// </summary>
        private string _startLocationPlaceId = string.Empty;
        private string _endLocationPlaceId = string.Empty;
        private bool _canDelete;
        private bool _canSave;
        private ICommand _saveCommand;
        private ICommand _deleteCommand;
        private ICommand _cancelCommand;
        /// <summary>
        /// Upload records whose financial years block new dates. They are loaded only for new trips
        /// and trips loaded from a favourite, so for an edited trip the list stays null and
        /// ValidateTripDate skips this check.
        /// </summary>
        private List<DeductionsUploadRecord> _invalidYearsDueToUpload;

        public PointToPointViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors, TripModel dataModel)
            : base(analyticsContext, announceAccessibilityErrors, dataModel)
        {
            // The base constructor has already run Initialise; the trip is marked point to point
            // before the screen is populated and saved.
            dataModel.TripTrackingMethod = TripModel.TrackingMethod.PointToPoint;
            // Both flags are reset after the base constructor, so anything Initialise set for them
            // is overridden here; PopulateScreen runs later on the main thread and sets
            // IsFavouriteTrip again from the stored trip.
            this.IsAddressEntered = false;
            this.IsFavouriteTrip = false;
        }
        
        /// <summary>
        /// Route points for the map; they are replaced on a successful lookup and cleared whenever
        /// the route can no longer be computed.
        /// </summary>
        public ExtendedObservableCollection<Location> Locations { get; set; } = new ExtendedObservableCollection<Location>();
        
        protected override void Initialise()
        {
            base.Initialise();
            // The Date and ReasonForTravel wrappers are created before anything below reads or
            // validates them.
            this.InitialiseProperties();

            var vehicle = VehicleManager.Instance.GetVehicle(this.DataModel.VehicleId.GetValueOrDefault());
            this.VehicleName = vehicle.VehicleRegistration;
            // A trip loaded from a favourite has a key but is still treated as a new entry, so
            // only a stored trip that did not come from a favourite counts as an update.
            this.IsUpdateTrip = this.DataModel.PK != Guid.Empty && !this.DataModel.LoadedFromFavourite;
            this.IsCompleteTrip = !this.DataModel.IsIncomplete();
            // Setting this to false for a favourite-loaded trip also clears IsFavouriteTrip in the
            // setter.
            this.IsSaveFavouriteTripVisible = !this.DataModel.LoadedFromFavourite;

            if (this.DataModel.LoadedFromFavourite)
            {
                // Favourite-loaded trips become new records, so they are date-checked against
                // uploaded years the same way new trips are.
                this._invalidYearsDueToUpload = DeductionsUploadRecordManager.Instance.RetrieveAllUploadRecords();
            }
            else if (this.IsUpdateTrip)
            {
                // Stored work trips are always marked claimable when opened for editing, whatever
                // flag was saved.
                if (!this.DataModel.CanClaimFlag && this.DataModel.TripType == TripModel.TripUseType.Work)
                {
                    this.DataModel.CanClaimFlag = true;
                }

                // A trip covered by an upload opens read-only. It can still be deleted if it was
                // incomplete when uploaded, which lets the user remove a partial record.
                this.ReadOnlyMode = DeductionsUploadUtilities.IsTripLocked(this.DataModel.PK);
                this.CanDelete = !this.ReadOnlyMode || DeductionsUploadUtilities.WasTripIncompleteAtUpload(this.DataModel.PK);
            }
            else // New Trip
            {
                // New trips start in automatic mode. Setting the counter to 1 also makes the
                // save-as-favourite option visible and computes an initial total.
                this.IsManual = false;
                this.IsAuto = !this.IsManual;
                this.MultiTripCounter = 1;
                this._invalidYearsDueToUpload = DeductionsUploadRecordManager.Instance.RetrieveAllUploadRecords();
            }

            // Save is disabled only for read-only trips; Delete keeps the rule set above and stays
            // false for new trips.
            this.CanSave = !this.ReadOnlyMode;
            this.ShowMultipleTrips = true;

            // Only stored and favourite-loaded trips have data to show; the short wait plus the
            // main-thread dispatch runs PopulateScreen after construction has finished.
            if (this.IsUpdateTrip || this.DataModel.LoadedFromFavourite)
            {
                Task.Delay(TimeSpan.FromMilliseconds(10)).Wait();
                Device.BeginInvokeOnMainThread(this.PopulateScreen);
            }
        }
        
        private void InitialiseProperties()
        {
            // The default date is today taken from the app's own clock utility, with the time part
            // dropped.
            this.Date = new ValidatableObject<PointToPointViewModel, DateTime>(this, nameof(this.Date), PRIBEZA.App.Utilities.DateUtilities.DateTime.Now.Date);
            this.ReasonForTravel = new ValidatableObject<PointToPointViewModel, string>(this, nameof(this.ReasonForTravel), string.Empty);
        }

        /// <summary>
        /// The value wrappers report their inner value under dotted names such as "Date.Value",
        /// which lets edits to the date or the reason re-run their validation as the user types.
        /// Any exception is logged instead of being thrown back into the binding.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnPropertyChanged(sender, e);

                if (e.PropertyName == "Date.Value")
                {
                    this.ValidateTripDate();
                }
                else if (e.PropertyName == "ReasonForTravel.Value")
                {
                    this.IsValidReasonToTravel();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Used when switching into manual mode: the current total is turned back into a per-trip
        /// figure so the manual field starts from the same distance. Example: a total of 30 on a
        /// return trip counted 3 times gives 30 / 2 / 3 = 5, and ManualKm becomes "5.00".
        /// </summary>
        private decimal DeriveManualDistanceFromTotalDistance()
        {
            var manualDistanceInTextFormat = this.ManualKm.StringToDecimal();

            // With no total yet but a manual value already typed, there is nothing to divide, so
            // the total is rebuilt from the manual value instead.
            if (this.TotalDistance <= 0 && manualDistanceInTextFormat > 0)
            {
                return this.CalculateTotalDistance();
            }

            var tripMultiplier = this.IsReturnTrip ? 2 : 1;
            var multiTripCounter = this.MultiTripCounter;

            var deriveManualDistance = (this.TotalDistance / (tripMultiplier) / multiTripCounter);

            // Assigning ManualKm runs its setter, which validates the field and recomputes the
            // total from the new text.
            this.ManualKm = $"{deriveManualDistance:F2}";
            return deriveManualDistance;
        }

        /// <summary>
        /// Picks the typed distance in manual mode and the route distance otherwise, then applies
        /// the multipliers. Example: 12.5 km one way, return trip, 2 trips gives 12.5 * 2 * 2 = 50,
        /// shown through FormatDistance.
        /// </summary>
        private decimal CalculateTotalDistance()
        {
            decimal totalDistance;
            try
            {
                var tripMultiplier = this.IsReturnTrip ? 2 : 1;
                var multiTripCounter = this.MultiTripCounter;
                var distance = this.IsManual ? this.ManualKm.StringToDecimal() : this.CalculatedDistance;

                totalDistance = distance * tripMultiplier * multiTripCounter;
                // The TotalDistance setter also re-runs the total km validation, so the error text
                // follows every recalculation.
                this.TotalDistance = totalDistance;
                this.DisplayTotalKm = totalDistance.FormatDistance();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // If the arithmetic or the parsing throws, the error is logged and the previous
                // total is returned unchanged.
                return this.TotalDistance;
            }

            return totalDistance;
        }

        /// <summary>
        /// Runs as async void, so callers carry on before the route arrives; the total is
        /// recomputed only after the lookup has been handled. Pass false for updateDistance to
        /// redraw the map without replacing a stored distance.
        /// </summary>
        public async void GetShortestRoute(bool updateDistance = true)
        {
            // A lookup needs both ends marked as found; otherwise the map and the distance are
            // cleared in the else branch.
            if (this.IsEndAddressFound && this.IsStartAddressFound)
            {
                try
                {
                    this.DisplayLoadingSpinner();

                    // A place id chosen in the search page is more exact than free text, so it is
                    // sent when present and LocationType tells the service which kind of value it
                    // received.
                    var originAddress = string.IsNullOrEmpty(this.StartLocationPlaceId) ? this.StartAddress : this.StartLocationPlaceId;
                    var destinationAddress = string.IsNullOrEmpty(this.EndLocationPlaceId) ? this.EndAddress : this.EndLocationPlaceId;
                    var originAddressType = string.IsNullOrEmpty(this.StartLocationPlaceId) ? LocationType.Address : LocationType.Id;
                    var endAddressType = string.IsNullOrEmpty(this.EndLocationPlaceId) ? LocationType.Address : LocationType.Id;

                    var locationDirections = await ServiceUtilities.GoogleMapsApi.CalculateDirections(
                        originAddress, originAddressType, destinationAddress, endAddressType);
                    
                    if (locationDirections.Status == DirectionsStatus.OK)
                    {
                        this.Locations.Clear();
                        this.Locations.AddRange(locationDirections.Locations);

                        if (this.Locations.Any() && updateDistance)
                        {
                            // The service returns metres; dividing by 1000 and rounding to 2
                            // places gives km, for example 15432 m becomes 15.43 km. A distance
                            // that is not positive is stored as 0.
                            decimal junkVariable = Math.Round((Convert.ToDecimal(locationDirections.Distance) / 1000), 2);
                            this.CalculatedDistance = locationDirections.Distance > 0 ? junkVariable : 0;
                        }
                    }
                    else if (locationDirections.Status == DirectionsStatus.NotFound && updateDistance)
                    {
                        // Without a route the old map and distance are cleared so a stale figure
                        // is not saved. The overlay is hidden before the dialog so the message is
                        // not covered.
                        this.Locations.Clear();
                        this.CalculatedDistance = 0;

                        await this.HideLoadingSpinner();
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0162.GetMessage(), true);
                    }
                    else if (updateDistance)
                    {
                        // Any other status also clears the route and shows a separate message.
                        // When updateDistance is false, a failed lookup leaves everything as it
                        // was and shows nothing.
                        this.Locations.Clear();
                        this.CalculatedDistance = 0;

                        await this.HideLoadingSpinner();
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0163.GetMessage(), true);
                    }
                }
                finally
                {
                    // This runs on every path through the lookup; after an error branch has
                    // already hidden the overlay, the guard flag makes this call do nothing.
                    await this.HideLoadingSpinner();
                }
            }
            else
            {
                this.Locations.Clear();
                this.CalculatedDistance = 0;
            }

            // Runs whether or not a lookup happened, so the total follows the new
            // CalculatedDistance.
            this.CalculateTotalDistance();
        }

        #region Public Properties

        /// <summary>
        /// The coordinate setters raise change notifications only when the value actually differs.
        /// </summary>
        public string EndLongitude
        {
            get { return this._endLongitude; }

            set
            {
                if (this._endLongitude != value)
                {
                    this._endLongitude = value;
                    this.TriggerPropertyChanged(nameof(this.EndLongitude));
                }
            }
        }

        public string StartLongitude
        {
            get { return this._startLongitude; }

            set
            {
                if (this._startLongitude != value)
                {
                    this._startLongitude = value;
                    this.TriggerPropertyChanged(nameof(this.StartLongitude));
                }
            }
        }

        public string EndLatitude
        {
            get { return this._endLatitude; }

            set
            {
                if (this._endLatitude != value)
                {
                    this._endLatitude = value;
                    this.TriggerPropertyChanged(nameof(this.EndLatitude));
                }
            }
        }

        public string StartLatitude
        {
            get { return this._startLatitude; }

            set
            {
                if (this._startLatitude != value)
                {
                    this._startLatitude = value;
                    this.TriggerPropertyChanged(nameof(this.StartLatitude));
                }
            }
        }

        public bool DisplaySpinner
        {
            get { return this._displaySpinner; }

            set
            {
                if (this._displaySpinner != value)
                {
                    this._displaySpinner = value;
                    this.TriggerPropertyChanged(nameof(this.DisplaySpinner));
                }
            }
        }

        public bool IsUpdateTrip
        {
            get { return this._isUpdateTrip; }

            set
            {
                this._isUpdateTrip = value;
                this.TriggerPropertyChanged(nameof(this.IsUpdateTrip));
            }
        }

        public bool IsAddressEntered
        {
            get { return this._isAddressEntered; }

            set
            {
                this._isAddressEntered = value;
                this.TriggerPropertyChanged(nameof(this.IsAddressEntered));
            }
        }

        public bool IsCompleteTrip
        {
            get { return this._isCompleteTrip; }

            set
            {
                this._isCompleteTrip = value;
                this.TriggerPropertyChanged(nameof(this.IsCompleteTrip));
            }
        }

        /// <summary>
        /// Private, because the screen shows DisplayTotalKm; assigning it re-runs the total km
        /// check against the new value.
        /// </summary>
        private decimal TotalDistance
        {
            get
            {
                return this._totalDistance;
            }

            set
            {
                this._totalDistance = value;
                this.TriggerPropertyChanged(nameof(this.TotalDistance));
                this.IsTotalKilometreFieldValid();
            }
        }

        /// <summary>
        /// Changes take effect only on a real toggle. IsAuto and map visibility follow this flag.
        /// The value set here decides whether addresses are cleared or checked again under manual
        /// rules, and the total is recomputed at the end in both cases.
        /// </summary>
        public bool IsManual
        {
            get { return this._isManual; }

            set
            {
                if (this._isManual != value)
                {
                    this._isManual = value;
                    this.IsAuto = !this._isManual;
                    this.IsMapVisible = this.IsAuto;
                    this.TriggerPropertyChanged(nameof(this.IsManual));

                    // Going back to automatic mode after the first load wipes every location
                    // detail, because typed manual text cannot be reused as a looked-up location.
                    // GetShortestRoute then finds no addresses, clears the map and the distance,
                    // and sets the total to 0.
                    if (!this.IsFirstLoad && !value)
                    {
                        this.EndAddress = String.Empty;
                        this.StartAddress = String.Empty;
                        this.IsEndAddressFound = false;
                        this.IsStartAddressFound = false;

                        this.EndLatitude = string.Empty;
                        this.StartLatitude = string.Empty;
                        this.StartLongitude = string.Empty;
                        this.EndLongitude = string.Empty;

                        this.StartLocationPlaceId = string.Empty;
                        this.EndLocationPlaceId = string.Empty;

                        this.ErrorMsgEndAddress = String.Empty;
                        this.ErrorMsgStartAddress = String.Empty;

                        this.IsEndAddressValid = true;
                        this.IsStartAddressValid = true;

                        this.GetShortestRoute(true);
                    }
                    else if (value)
                    {
                        // Manual mode drops any equality message left from automatic mode.
                        // Non-empty addresses are then checked again against the manual-only rules
                        // on characters and length.
                        this.ErrorMsgEndAddress = String.Empty;
                        this.ErrorMsgStartAddress = String.Empty;
                        if (!this.IsFirstLoad & value)
                        {
                            if (!StartAddress.IsNullOrEmpty())
                            {
                                this.IsValidStartAddress();
                            }

                            if (!EndAddress.IsNullOrEmpty())
                            {
                                this.IsValidEndAddress();
                            }
                        }

                        // Seeds the manual km from the existing total, so the total stays the same
                        // when the mode changes.
                        this.DeriveManualDistanceFromTotalDistance();

                    }

                    this.CalculateTotalDistance();
                }
            }
        }

        /// <summary>
        /// Setting this alone does not change IsManual; the IsManual setter is what keeps the two
        /// flags opposite.
        /// </summary>
        public bool IsAuto
        {
            get { return this._isAuto; }

            set
            {
                if (this._isAuto != value)
                {
                    this._isAuto = value;
                    this.IsMapVisible = value;
                    this.TriggerPropertyChanged(nameof(this.IsAuto));
                }
            }
        }

        public bool IsMapVisible
        {
            get { return this._isMapVisible; }

            set
            {
                this._isMapVisible = value;
                this.TriggerPropertyChanged(nameof(this.IsMapVisible));
            }
        }

        public bool IsFavouriteTrip
        {
            get { return this._isFavouriteTrip; }

            set
            {
                this._isFavouriteTrip = value;
                this.TriggerPropertyChanged(nameof(this.IsFavouriteTrip));
            }
        }

        /// <summary>
        /// Hiding the option also unticks IsFavouriteTrip, so a trip counted more than once or
        /// loaded from a favourite cannot be saved as a favourite unless IsFavouriteTrip is set
        /// again afterwards.
        /// </summary>
        public bool IsSaveFavouriteTripVisible
        {
            get
            {
                return this._isSaveFavouriteTripVisible;
            }

            set
            {
                if (this._isSaveFavouriteTripVisible != value)
                {
                    this._isSaveFavouriteTripVisible = value;

                    this.TriggerPropertyChanged(nameof(this.IsSaveFavouriteTripVisible));

                    if (!this._isSaveFavouriteTripVisible)
                    {
                        this.IsFavouriteTrip = false;
                    }
                }
            }
        }
                
        /// <summary>
        /// The validity flag follows the message: any non-empty text marks the field invalid and an
        /// empty string marks it valid again. For that reason, code that needs a field flagged
        /// without text must set IsStartAddressValid after clearing the message.
        /// </summary>
        public string ErrorMsgStartAddress
        {
            get
            {
                return this._errorMsgStartAddress;
            }

            set
            {
                this._errorMsgStartAddress = value;
                this.IsStartAddressValid = this._errorMsgStartAddress.IsNullOrEmpty();
                this.TriggerPropertyChanged(nameof(this.ErrorMsgStartAddress));
            }
        }

        public string ErrorMsgEndAddress
        {
            get
            {
                return this._errorMsgEndAddress;
            }

            set
            {
                this._errorMsgEndAddress = value;
                this.IsEndAddressValid = this._errorMsgEndAddress.IsNullOrEmpty();
                this.TriggerPropertyChanged(nameof(this.ErrorMsgEndAddress));
            }
        }

        /// <summary>
        /// Set directly only to flag a field without showing text on it, as in the equality checks;
        /// otherwise the ErrorMsg setters drive it.
        /// </summary>
        public bool IsStartAddressValid
        {
            get { return this._isStartAddressValid; }
            set { this.SetProperty(nameof(this.IsStartAddressValid), ref this._isStartAddressValid, value); }
        }

        public bool IsEndAddressValid
        {
            get { return this._isEndAddressValid; }
            set { this.SetProperty(nameof(this.IsEndAddressValid), ref this._isEndAddressValid, value); }
        }

        public string ErrorMsgManualKm
        {
            get
            {
                return this._errorMsgManualKm;
            }

            set
            {
                this._errorMsgManualKm = value;
                this.TriggerPropertyChanged(nameof(this.ErrorMsgManualKm));
            }
        }
        
        public string ErrorMsgTotalKm
        {
            get
            {
                return this._errorMsgTotalKm;
            }

            set
            {
                this._errorMsgTotalKm = value;
                this.TriggerPropertyChanged(nameof(this.ErrorMsgTotalKm));
            }
        }

        public string VehicleName
        {
            get
            {
                return this._vehicleName;
            }

            set
            {
                this._vehicleName = value;
                this.TriggerPropertyChanged(nameof(this.VehicleName));
            }
        }

        /// <summary>
        /// Raises no change notification of its own; edits to the inner value reach
        /// OnPropertyChanged as "ReasonForTravel.Value".
        /// </summary>
        public ValidatableObject<PointToPointViewModel, string> ReasonForTravel
        {
            get
            {
                return this._reasonForTravel;
            }

            set
            {
                if (this._reasonForTravel != value)
                {
                    this._reasonForTravel = value;
                }
            }
        }

        public bool IsReturnTrip
        {
            get
            {
                return this._isReturnTrip;
            }

            // The total is recomputed before the notification, so bindings that react to
            // IsReturnTrip already see the new total.
            set
            {
                this._isReturnTrip = value;
                this.CalculateTotalDistance();
                this.TriggerPropertyChanged(nameof(this.IsReturnTrip));
            }
        }

        public string ManualKm
        {
            get
            {
                return this._manualKm;
            }

            // Each keystroke validates the manual and total fields, recomputes the total and
            // validates the manual field again. The total check runs before and after the
            // recalculation, through the TotalDistance setter.
            set
            {
                this._manualKm = value;
                this.IsManualFieldValid();
                this.IsTotalKilometreFieldValid();
                this.CalculateTotalDistance();
                this.IsManualFieldValid();
                this.TriggerPropertyChanged(nameof(this.ManualKm));
            }
        }

        public string DisplayTotalKm
        {
            get
            {
                return this._displayTotalKm;
            }

            set
            {
                this._displayTotalKm = value;
                this.TriggerPropertyChanged(nameof(this.DisplayTotalKm));
            }
        }

        public int MultiTripCounter
        {
            get
            {
                return this._multiTripCounter;
            }

            set
            {
                this._multiTripCounter = value;

                // Favourites are allowed only for a single trip that was not itself loaded from a
                // favourite.
                this.IsSaveFavouriteTripVisible = value == 1 && !this.DataModel.LoadedFromFavourite;
                    
                this.CalculateTotalDistance();

                this.TriggerPropertyChanged(nameof(this.MultiTripCounter));
            }
        }

        public bool ShowMultipleTrips
        {
            get
            {
                return this._showMultipleTrips;
            }

            set
            {
                this._showMultipleTrips = value;
                this.TriggerPropertyChanged(nameof(this.ShowMultipleTrips));
            }
        }

        public string StartAddress
        {
            get
            {
                return this._startAddress;
            }

            // On first load only non-empty text is validated, so a blank field does not show a
            // required error straight away. After that, typed text clears the old error, blanking
            // the field drops its coordinates, and validation then runs on every change.
            set
            {
                this._startAddress = value;

                if (this.IsFirstLoad && !string.IsNullOrEmpty(this._startAddress))
                {
                    this.IsValidStartAddress();
                }
                else if (!this.IsFirstLoad)
                {
                    if (this._startAddress != string.Empty)
                    {
                        this.ErrorMsgStartAddress = string.Empty;
                    }
                    else
                    {
                        this.StartLatitude = null;
                        this.StartLongitude = null;
                    }

                    this.IsValidStartAddress();
                }
                
                // Start and end both write IsAddressEntered, so it reflects whichever address was
                // assigned last.
                this.IsAddressEntered = !string.IsNullOrEmpty(this.StartAddress);
                this.TriggerPropertyChanged(nameof(this.StartAddress));
            }
        }

        public string EndAddress
        {
            get
            {
                return this._endAddress;
            }

            set
            {
                // Same pattern as StartAddress. A cleared end address also resets the route
                // distance and the found flag, and then calls GetShortestRoute, which clears the
                // map and recomputes the total.
                this._endAddress = value;

                if (this.IsFirstLoad && !string.IsNullOrEmpty(this._endAddress))
                {
                    this.IsValidEndAddress();
                }
                else if (!this.IsFirstLoad)
                {
                    if (this._endAddress != string.Empty)
                    {
                        this.ErrorMsgEndAddress = string.Empty;
                    }
                    else
                    {
                        this.EndLatitude = null;
                        this.EndLongitude = null;
                        this.CalculatedDistance = 0;
                        this.IsEndAddressFound = false;

                        this.GetShortestRoute();
                    }

                    this.IsValidEndAddress();
                }

                this.IsAddressEntered = !string.IsNullOrEmpty(this.EndAddress);
                this.TriggerPropertyChanged(nameof(this.EndAddress));
            }
        }

        public bool IsStartAddressFound
        {
            get
            {
                return this._isStartAddressFound;
            }

            set
            {
                if (this._isStartAddressFound != value)
                {
                    this._isStartAddressFound = value;
                    this.TriggerPropertyChanged(nameof(this.IsStartAddressFound));
                }
            }
        }

        public bool IsEndAddressFound
        {
            get
            {
                return this._isEndAddressFound;
            }

            set
            {
                if (this._isEndAddressFound != value)
                {
                    this._isEndAddressFound = value;
                    this.TriggerPropertyChanged(nameof(this.IsEndAddressFound));
                }
            }
        }

        public decimal CalculatedDistance
        {
            get
            {
                return this._calculatedDistance;
            }

            // TripDistance is refreshed on every assignment, even when the numeric value is
            // unchanged, while the CalculatedDistance notification fires only on a real change.
            set
            {
                this.TripDistance = value.FormatDistance();

                if (this._calculatedDistance != value)
                {
                    this._calculatedDistance = value;
                    this.TriggerPropertyChanged(nameof(this.CalculatedDistance));
                }
            }
        }

        public string TripDistance
        {
            get
            {
                return this._tripDistance;
            }

            set
            {
                this._tripDistance = value;
                this.TriggerPropertyChanged(nameof(this.TripDistance));
            }
        }

        /// <summary>
        /// Holds the place id sent to the directions lookup. It is empty when the address was typed
        /// or loaded without an id.
        /// </summary>
        public string StartLocationPlaceId
        {
            get
            {
                return this._startLocationPlaceId;
            }

            set
            {
                if (this._startLocationPlaceId != value)
                {
                    this._startLocationPlaceId = value;
                    this.TriggerPropertyChanged(nameof(this.StartLocationPlaceId));
                }
            }
        }

        public string EndLocationPlaceId
        {
            get
            {
                return this._endLocationPlaceId;
            }

            set
            {
                if (this._endLocationPlaceId != value)
                {
                    this._endLocationPlaceId = value;
                    this.TriggerPropertyChanged(nameof(this.EndLocationPlaceId));
                }
            }
        }

        /// <summary>
        /// The setter is private: only Initialise decides whether the trip can be saved or deleted,
        /// based on the upload lock.
        /// </summary>
        public bool CanSave
        {
            get { return this._canSave; }

            private set
            {
                this._canSave = value;
                this.TriggerPropertyChanged(nameof(this.CanSave));
            }
        }

        public bool CanDelete
        {
            get { return this._canDelete; }

            private set
            {
                this._canDelete = value;
                this.TriggerPropertyChanged(nameof(this.CanDelete));
            }
        }

        /// <summary>
        /// A new Command is built on each get. Read-only trips ignore the tap, so locked locations
        /// cannot be changed.
        /// </summary>
        public Command NavigateToSearchStartLocationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (this.ReadOnlyMode)
                        return;

                    await AppNavigation.PushPage(
                        new PointToPointLocationSearchView(
                            PointToPointLocationSearchViewModel.SelectedLocationType.Start,
                            this.StartAddress,
                            (selectedAddress) =>
                            {
                                // The search page calls back with the chosen location. The error
                                // is cleared and the address marked found before StartAddress is
                                // assigned, so the setter's validation runs against the new text.
                                try
                                {
                                    this.ErrorMsgStartAddress = string.Empty;
                                    this.IsStartAddressFound = true;
                                    this.StartAddress = selectedAddress.Address;
                                    this.StartLocationPlaceId = selectedAddress.Id;
                                    // The route is requested only when both ends are found, the
                                    // start still has no error after the setter ran, and the end
                                    // passes its check with the equality message held back.
                                    // IsValidEndAddress may still write its own error message for
                                    // the end field.
                                    if (this.IsStartAddressFound && this.IsEndAddressFound && string.IsNullOrEmpty(this.ErrorMsgStartAddress) && this.IsValidEndAddress(true))
                                    {
                                        this.GetShortestRoute();
                                    }
                                }
                                catch (Exception e)
                                {
                                    ServiceUtilities.Logging.LogError(e);
                                }
                            }), true);

                });
            }
        }

        /// <summary>
        /// Mirrors the start search. The order is the same so that EndAddress validation and the
        /// place id are both in place before GetShortestRoute reads them.
        /// </summary>
        public Command NavigateToSearchEndLocationCommand
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (this.ReadOnlyMode)
                            return;

                        await AppNavigation.PushPage(
                            new PointToPointLocationSearchView(
                                PointToPointLocationSearchViewModel.SelectedLocationType.End,
                                this.EndAddress,
                                (selectedAddress) =>
                                {
                                    try
                                    {
                                        this.ErrorMsgEndAddress = string.Empty;
                                        this.IsEndAddressFound = true;
                                        this.EndAddress = selectedAddress.Address;
                                        this.EndLocationPlaceId = selectedAddress.Id;
                                        if (this.IsStartAddressFound && this.IsEndAddressFound && string.IsNullOrEmpty(this.ErrorMsgEndAddress) && this.IsValidStartAddress(true))
                                        {
                                            this.GetShortestRoute();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        ServiceUtilities.Logging.LogError(e);
                                    }
                                }), true);
                    });
            }
        }
        #endregion

        #region Commands
        public ICommand SaveCommand
        {
            get
            {
                // The command is created once and cached, so bindings keep one instance.
                return this._saveCommand ?? (this._saveCommand = new Command(async (id) =>
                {
                    await Save();
                }));
            }
        }

        /// <summary>
        /// IsBusy blocks a second save while one is running. The total is recomputed first so the
        /// validators see current values.
        /// </summary>
        public async Task Save()
        {
            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;

            this.CalculateTotalDistance();
            bool processData = false;

            // All six checks run before any result is tested, so every invalid field gets its
            // message in one pass. The address checks pass true, so addresses that match each
            // other fail without adding a new equality message.
            var v1 = this.IsManualFieldValid();
            var v2 = this.IsTotalKilometreFieldValid();
            var v3 = this.IsValidReasonToTravel();
            var v4 = this.IsValidStartAddress(true);
            var v5 = this.IsValidEndAddress(true);
            var v6 = this.ValidateTripDate();

            if (v1 && v2 && v3 && v4 && v5 && v6)
            {
                // Editing a complete stored trip may need the favourite confirmation; a new or
                // incomplete trip is processed straight away.
                if (this.IsUpdateTrip && this.IsCompleteTrip)
                {
                    if (await this.ConfirmModificationIfFavourite() == true)
                    {
                        processData = true;
                    }
                }
                else
                {
                    processData = true;
                }
            }
            else
            {
                await this.AnnounceAccessibilityErrors.Invoke( "Unable to save, error is detected.");
            }

            if (processData)
            {
                // The change check must run before PopulateDataModel copies the screen onto the
                // model; afterwards the two would always match. New trips always count as changed.
                var hasUpdated = !this.IsUpdateTrip || this.HasUpdated();

                // Read-only trips skip writing the trip but can still change their favourite state
                // below.
                if (!this.ReadOnlyMode)
                {
                    this.PopulateDataModel();

                    await this.DisplayWarningMessagesOnSave();
                    TripManager.Instance.SaveTrip(this.DataModel);
                }

                // The model's favourite flag is not touched by PopulateDataModel, so this
                // comparison still sees the stored state.
                if (this.DataModel.IsFavourite != this.IsFavouriteTrip)
                {
                    TripManager.Instance.SetFavouriteTrip(this.DataModel.PK, this.IsFavouriteTrip);
                }

                // Analytics and the backup reminder are sent only for new trips or real changes.
                if (hasUpdated)
                {
                    this.SendAnalyticsForRecordEvents(this.IsUpdateTrip ? EventName.PointToPointTripUpdate : EventName.PointToPointTripAdd);
                    await NotificationManager.ScheduleBackupNotification();
                }

                // A caller that supplied a completion handler decides where to go next; otherwise
                // the page is closed.
                if(this.DataModel.DataChangedCompletionHandler != null)
                {
                    this.DataModel.DataChangedCompletionHandler();
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Builds the analytics event for a trip action. Cancel and delete of a stored trip report
        /// the saved values; every other event reports the values currently on screen.
        /// </summary>
        private void SendAnalyticsForRecordEvents(EventName eventName)
        {
            ClientType clientType;
            bool manual;
            bool roundTrip;
            int multiTripCount;

            if (this.DataModel.PK != Guid.Empty && (eventName == EventName.PointToPointTripCancel || eventName == EventName.PointToPointTripDelete))
            {
                clientType = this.DataModel.ClientType;
                manual = this.DataModel.IsManualProcess;
                roundTrip = this.DataModel.ReturnTripFlag;
                multiTripCount = this.DataModel.MultiTripCounter;
            }
            else
            {
                var type = this.TripType.GetEnumFromString<TripModel.TripUseType>();
                clientType = this.GetClientType(type);
                manual = !this.IsAuto;
                roundTrip = this.IsReturnTrip;
                multiTripCount = this.MultiTripCounter;
            }

            // Client type is reduced to two labels and the source to Manual or Automatic, with the
            // trip count added as a number.
            var analyticsParameters = new Dictionary<ParameterName, object>
                                          {
                                              { ParameterName.ClientType, clientType == ClientType.SoleTrader ? "Sole Trader" : "Employee/General" },
                                              { ParameterName.Source, manual ? "Manual" : "Automatic" },
                                              { ParameterName.ReturnTrip, roundTrip ? "Yes" : "No" },
                                              { ParameterName.Count, multiTripCount }
                                          };

            if (eventName == EventName.PointToPointTripAdd)
            {
                // Only additions record whether the trip started from a favourite.
                analyticsParameters.Add(ParameterName.Type, this.DataModel.LoadedFromFavourite ? "Favourite Trip" : "New Trip");
            }

            AnalyticsUtilities.SendEvent(this.AnalyticsContext, eventName, analyticsParameters);

            // A favourite or unfavourite event is sent alongside an add or update when the ticked
            // state differs from the model's stored flag.
            if (eventName == EventName.PointToPointTripAdd || eventName == EventName.PointToPointTripUpdate)
            {
                if (this.DataModel.IsFavourite != this.IsFavouriteTrip)
                {
                    AnalyticsUtilities.SendEvent(this.AnalyticsContext, this.IsFavouriteTrip ? EventName.PointToPointTripFavourite : EventName.PointToPointTripUnfavourite);
                }
            }

        }

        /// <summary>
        /// Copies the screen onto the model ready for saving. Trip type defaults to Work when none
        /// is selected, although the client type is derived before that default is applied.
        /// </summary>
        private void PopulateDataModel()
        {
            this.DataModel.ClientType = this.GetClientType(this.TripType.GetEnumFromString<TripModel.TripUseType>());
            this.DataModel.Date = this.Date.Value;
            if (string.IsNullOrEmpty(this.TripType))
            {
                this.DataModel.TripType = TripModel.TripUseType.Work;
            }
            else
            {
                this.DataModel.TripType = this.TripType.GetEnumFromString<TripModel.TripUseType>();
            }

            this.DataModel.StartLocation = this.StartAddress;
            this.DataModel.EndLocation = this.EndAddress;
            this.DataModel.IsValidEndLocation = this.IsEndAddressFound;
            this.DataModel.IsValidStartLocation = this.IsStartAddressFound;
            this.DataModel.ReturnTripFlag = this.IsReturnTrip;
            this.DataModel.MultiTripCounter = this.MultiTripCounter;
            this.DataModel.Description = this.ReasonForTravel.Value;
            this.DataModel.CanClaimFlag = this.TravelClaim;

            // Automatic trips store the route distance, coordinates and place ids. Location text
            // is stored only when there is no latitude, so an address that was never resolved
            // keeps its coordinates and a blank location, and PopulateScreen will try to reverse
            // geocode it again next time.
            if (this.IsAuto)
            {
                this.DataModel.IsManualProcess = false;
                this.DataModel.CalculatedDistance = this.CalculatedDistance;
                this.DataModel.EndLatitude = this.EndLatitude;
                this.DataModel.StartLatitude = this.StartLatitude;
                this.DataModel.StartLongtitude = this.StartLongitude;
                this.DataModel.EndLongtitude = this.EndLongitude;

                this.DataModel.StartLocation = string.IsNullOrEmpty(this.StartLatitude) ? this.StartAddress : string.Empty;
                this.DataModel.EndLocation = string.IsNullOrEmpty(this.EndLatitude) ? this.EndAddress : string.Empty;

                this.DataModel.StartLocationPlaceId = this.StartLocationPlaceId;
                this.DataModel.EndLocationPlaceId = this.EndLocationPlaceId;
            }
            else
            {
                // Manual trips store the typed distance and drop the place ids; the coordinate
                // fields on the model are left as they were.
                this.DataModel.IsManualProcess = true;
                this.DataModel.ManualDistance = this.ManualKm.StringToDecimal();
                this.DataModel.StartLocationPlaceId = string.Empty;
                this.DataModel.EndLocationPlaceId = string.Empty;
            }

            // The total is written in both modes, and HasUpdated compares it on later edits.
            this.DataModel.TotalDistance = this.TotalDistance;
        }

        /// <summary>
        /// Runs as async void on the main thread. The order matters: mode flags are set before
        /// TotalDistance, so the stored total replaces whatever the IsManual setter computed, and
        /// the counter is set before the favourite flag, so the counter's setter does not clear a
        /// restored favourite.
        /// </summary>
        public async void PopulateScreen()
        {
            this.Date.Value = this.DataModel.Date;
            this.IsReturnTrip = this.DataModel.ReturnTripFlag;
            this.MultiTripCounter = this.DataModel.MultiTripCounter;
            this.ReasonForTravel.Value = this.DataModel.Description;
            this.TripType = this.DataModel.TripType.GetDescription();
            this.IsAuto = !this.DataModel.IsManualProcess;
            this.IsManual = this.DataModel.IsManualProcess;
            this.TotalDistance = this.DataModel.TotalDistance;
            this.TravelClaim = this.DataModel.CanClaimFlag;
            // The claim toggle is shown when non-deductible trips may be recorded, or for a
            // self-education trip saved as not claimable.
            this.ShowTravelClaim = this.CanRecordNonDeductibleTrips || (this.DataModel.TripType == TripModel.TripUseType.SelfEducation && !this.DataModel.CanClaimFlag);
            this.IsFavouriteTrip = this.DataModel.IsFavourite;
            this.StartLocationPlaceId = this.DataModel.StartLocationPlaceId;
            this.EndLocationPlaceId = this.DataModel.EndLocationPlaceId;

            var hasUpdatedAddress = false;

            if (this.IsAuto)
            {
                // Restores the saved route distance and assumes both ends were found; the checks
                // below can mark one end not found.
                this.CalculatedDistance = this.DataModel.CalculatedDistance;
                this.IsEndAddressFound = true;
                this.IsStartAddressFound = true;

                if (this.IsUpdateTrip || this.IsCompleteTrip)
                {
                    // A start stored only as coordinates is turned back into an address.
                    if (string.IsNullOrWhiteSpace(this.DataModel.StartLocation) && !string.IsNullOrEmpty(this.DataModel.StartLatitude))
                    {
                        var startLocationInfo = await ServiceUtilities.GoogleMapsApi.ReverseGeocode(this.DataModel.StartLatitude.StringToDouble(), this.DataModel.StartLongtitude.StringToDouble());
                        this.StartAddress = startLocationInfo.Address;
                        this.StartLocationPlaceId = startLocationInfo.Id;

                        // If no address comes back, the coordinates are kept, an error is shown
                        // and the raw "latitude,longitude" text is displayed, with the start
                        // marked not found.
                        if (this.StartAddress == string.Empty)
                        {
                            this.StartLatitude = this.DataModel.StartLatitude;
                            this.StartLongitude = this.DataModel.StartLongtitude;
                            this.ErrorMsgStartAddress = AppText.VAL0053;
                            // Do not localise
                            this.StartAddress = this.StartLatitude + "," + this.StartLongitude;
                            this.IsStartAddressFound = false;
                        }
                        else
                        {
                            // A resolved address replaces the coordinates on the model, and the
                            // trip is saved once further down.
                            this.DataModel.StartLatitude = this.DataModel.StartLongtitude = null;
                            this.DataModel.StartLocation = this.StartAddress;
                            this.DataModel.StartLocationPlaceId = this.StartLocationPlaceId;
                            hasUpdatedAddress = true;
                        }
                    }
                    else
                    {
                        this.StartAddress = this.DataModel.StartLocation;
                        this.StartLocationPlaceId = this.DataModel.StartLocationPlaceId;
                    }

                    if (string.IsNullOrWhiteSpace(this.DataModel.EndLocation) && !string.IsNullOrEmpty(this.DataModel.EndLatitude))
                    {
                        var endLocationInfo = await ServiceUtilities.GoogleMapsApi.ReverseGeocode(this.DataModel.EndLatitude.StringToDouble(), this.DataModel.EndLongtitude.StringToDouble());
                        this.EndAddress = endLocationInfo.Address;
                        this.EndLocationPlaceId = endLocationInfo.Id;

                        if (this.EndAddress == string.Empty)
                        {
                            this.EndLatitude = this.DataModel.EndLatitude;
                            this.EndLongitude = this.DataModel.EndLongtitude;
                            this.ErrorMsgEndAddress = AppText.VAL0053;
                            // Do not localise
                            this.EndAddress = this.EndLatitude + "," + this.EndLongitude;
                            this.IsEndAddressFound = false;
                        }
                        else
                        {
                            this.DataModel.EndLatitude = this.DataModel.EndLongtitude = null;
                            this.DataModel.EndLocation = this.EndAddress;
                            this.DataModel.EndLocationPlaceId = this.EndLocationPlaceId;
                            hasUpdatedAddress = true;
                        }
                    }
                    else
                    {
                        // A blank end with no coordinates cannot be routed, so the end is marked
                        // not found.
                        if (string.IsNullOrWhiteSpace(this.DataModel.EndLocation))
                        {
                            this.IsEndAddressFound = false;
                        }

                        this.EndAddress = this.DataModel.EndLocation;
                        this.EndLocationPlaceId = this.DataModel.EndLocationPlaceId;
                    }

                    // Persists the addresses found by reverse geocoding, so the lookup is not
                    // repeated on the next open.
                    if (hasUpdatedAddress)
                    {
                        TripManager.Instance.SaveTrip(this.DataModel);
                    }
                }

                // API calls return distance after 500 ms
                // Location initializing and populating the screen sometimes take longer than 500 ms
                // Hence, fetch the calculated distance in case of auto trip again
                // Delay between API calls are usually recommended
                if (this.IsEndAddressFound && this.IsStartAddressFound)
                {
                    if (ServiceUtilities.DeviceInfo.IsUnitTest == false)
                    {
                        await Task.Delay(500);
                    }
                    // false keeps the stored distance and only redraws the route on the map.
                    this.GetShortestRoute(false);
                }

                // Favourite-loaded automatic trips open with the map hidden.
                if (this.DataModel.LoadedFromFavourite)
                {
                    this.IsMapVisible = false;
                }
            }
            else
            {
                // Manual trips show the stored distance as text; setting ManualKm also recomputes
                // and validates the total.
                this.ManualKm = this.DataModel.ManualDistance + string.Empty;
                this.StartAddress = this.DataModel.StartLocation;
                this.EndAddress = this.DataModel.EndLocation;
            }
        }

        /// <summary>
        /// Compares the screen with the stored model to decide whether to record analytics on save
        /// and whether to confirm on cancel.
        /// </summary>
        public bool HasUpdated()
        {
            var type = this.TripType.GetEnumFromString<TripModel.TripUseType>();

            //true if start location has changed
            var startLocationHasChanged = true;
            // When the screen still holds coordinates, the start is unchanged only if both match
            // the stored strings exactly; otherwise the address text is compared. Example: screen
            // and model both at "1.5","2.5" count as unchanged even if the displayed text differs.
            if ((!string.IsNullOrWhiteSpace(this.StartLatitude) && !string.IsNullOrWhiteSpace(this.StartLongitude)))
            {
                if (this.DataModel.StartLatitude == this.StartLatitude && this.DataModel.StartLongtitude == this.StartLongitude)
                {
                    startLocationHasChanged = false;
                }
            }
            else if (this.DataModel.StartLocation == this.StartAddress)
            {
                startLocationHasChanged = false;
            }

            //true if end location has changed
            var endLocationHasChanged = true;
            if ((!string.IsNullOrWhiteSpace(this.EndLatitude) && !string.IsNullOrWhiteSpace(this.EndLongitude)))
            {
                if (this.DataModel.EndLatitude == this.EndLatitude && this.DataModel.EndLongtitude == this.EndLongitude)
                {
                    endLocationHasChanged = false;
                }
            }
            else if (this.DataModel.EndLocation == this.EndAddress)
            {
                endLocationHasChanged = false;
            }

            // Any single difference counts as a change. Trip types are compared by their
            // underlying integer, and the description check is delegated to HasUpdatedDescription.
            return this.DataModel.Date.Date != this.Date.Value.Date ||
                   this.HasUpdatedDescription(this.DataModel.Description, this.ReasonForTravel.Value) ||
                   this.DataModel.IsManualProcess != this.IsManual ||
                   this.DataModel.TotalDistance != this.TotalDistance ||
                   startLocationHasChanged || endLocationHasChanged ||
                   ((int) this.DataModel.TripType) != ((int) type) ||
                   this.DataModel.ReturnTripFlag != this.IsReturnTrip ||
                   this.DataModel.MultiTripCounter != this.MultiTripCounter ||
                   this.DataModel.IsFavourite != this.IsFavouriteTrip ||
                   this.DataModel.CanClaimFlag != this.TravelClaim;
        }

        public ICommand DeleteCommand
        {
            get
            {
                // Cached once. The can-execute check blocks the command while the view model is
                // busy.
                return this._deleteCommand ?? (this._deleteCommand = new Command(async (id) =>
                {
                    await this.Delete();
                }, (id) =>
                {
                    return !this.IsBusy;
                }));
            }
        }

        /// <summary>
        /// Only stored trips can be deleted, and only after the user confirms. For a new trip the
        /// method simply toggles IsBusy.
        /// </summary>
        private async Task Delete()
        {
            this.IsBusy = true;
            if (this.IsUpdateTrip)
            {
                // Favourites get a different warning, since deleting the trip also removes the
                // favourite.
                var msg = this.DataModel.IsFavourite ? MessageResources.MSG0161.GetMessage() : MessageResources.MSG0023.GetMessage();

                if (await ServiceUtilities.Dialog.ShowMessageDialog(msg, true))
                {
                    TripManager.Instance.DeleteTrip(this.DataModel);
                    // Analytics run after the delete using the stored model values; the backup
                    // reminder is rescheduled because the data changed.
                    this.SendAnalyticsForRecordEvents(EventName.PointToPointTripDelete);
                    await NotificationManager.ScheduleBackupNotification();

                    if (this.DataModel.DataChangedCompletionHandler != null)
                    {
                        this.DataModel.DataChangedCompletionHandler();
                    }
                    else
                    {
                        await AppNavigation.PopCurrentPage();
                    }
                }
            }

            this.IsBusy = false;
        }

        public ICommand CancelCommand
        {
            get
            {
                return this._cancelCommand ?? (this._cancelCommand = new Command(async (id) =>
                {
                    await this.HandleLeaveRecord();
                }, (id) =>
                {
                    return !this.IsBusy;
                }));
            }
        }

        /// <summary>
        /// Returns false only when the user declines to discard changes, in which case the page
        /// stays open. Unchanged or read-only trips close without asking.
        /// </summary>
        public async Task<bool> HandleLeaveRecord()
        {
            this.IsBusy = true;
            var result = true;
            if (this.HasUpdated() && !this.ReadOnlyMode)
            {
                result = await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0024.GetMessage(), true);
                if (result)
                {
                    this.SendAnalyticsForRecordEvents(EventName.PointToPointTripCancel);
                    await AppNavigation.PopCurrentPage();
                }
            }
            else
            {
                await AppNavigation.PopCurrentPage();
            }

            this.IsBusy = false;
            return result;
        }

        /// <summary>
        /// Asks for confirmation only when the stored trip is a favourite, is still ticked as one,
        /// and can be edited; in every other case it returns true.
        /// </summary>
        public async Task<bool> ConfirmModificationIfFavourite()
        {
            if (!this.DataModel.IsFavourite || !this.IsFavouriteTrip || this.ReadOnlyMode)
            {
                return true;
            }

            return await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0165.GetMessage(), true);

        }
#endregion

        /// <summary>
        /// Checks run in order and the first failure sets the message. The character and 150-length
        /// rules apply only to manual entry, and the equality check only to automatic mode.
        /// </summary>
        public bool IsValidStartAddress(bool ignoreEqualityValidationMessage = false)
        {
            var isStartAddressValid = true;

            if (string.IsNullOrEmpty(this.StartAddress))
            {
                this.ErrorMsgStartAddress = AppText.VAL0050.FormatWith("Start location");
                isStartAddressValid = false;
            }
            else if (this.IsManual && !this.StartAddress.IsOnlyAllowedCharacters())
            {
                this.ErrorMsgStartAddress = AppText.VAL0006.FormatWith("Start location", "point to point trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                isStartAddressValid = false;
            }
            else if (this.IsManual && this.StartAddress.Length > 150)
            {
                this.ErrorMsgStartAddress = AppText.VAL0007.FormatWith("Start location", 150);
                isStartAddressValid = false;
            }
            else if (!this.IsManual && !string.IsNullOrEmpty(this.EndAddress) && this.StartAddress.ToLower().Trim() == this.EndAddress.ToLower().Trim())
            {
                if (!ignoreEqualityValidationMessage)
                {
                    this.ErrorMsgStartAddress = AppText.VAL0021;
                    // The end message is cleared first, because that setter marks the end valid;
                    // IsEndAddressValid is then forced to false so both fields are highlighted
                    // with text on the start field only.
                    this.ErrorMsgEndAddress = string.Empty;
                    this.IsEndAddressValid = false;
                }

                isStartAddressValid = false;
            }
            else
            {
                this.ErrorMsgStartAddress = string.Empty;
            }

            return isStartAddressValid;
        }

        /// <summary>
        /// Reason for travel is required, limited to the allowed character set and at most 150
        /// characters. The first rule that fails sets ErrorText and IsValid on the wrapper.
        /// </summary>
        private bool IsValidReasonToTravel()
        {
            if (string.IsNullOrWhiteSpace(this.ReasonForTravel.Value))
            {
                this.ReasonForTravel.ErrorText = AppText.VAL0008.FormatWith("Reason for travel", "point to point trip");
                this.ReasonForTravel.IsValid = false;
                return false;
            }

            if (!this.ReasonForTravel.Value.IsOnlyAllowedCharacters())
            {
                this.ReasonForTravel.ErrorText = AppText.VAL0006.FormatWith("Reason for travel", "point to point trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                this.ReasonForTravel.IsValid = false;
                return false;
            }

            if (this.ReasonForTravel.Value.Length > 150)
            {
                this.ReasonForTravel.ErrorText = AppText.VAL0007.FormatWith("Reason for travel", 150);
                this.ReasonForTravel.IsValid = false;
                return false;
            }

            this.ReasonForTravel.ErrorText = string.Empty;
            this.ReasonForTravel.IsValid = true;

            return true;
        }

        public bool IsValidEndAddress(bool ignoreEqualityValidationMessage = false)
        {
            var isEndAddressValid = true;

            // An empty end location is an error only when editing a complete stored trip, so new
            // or incomplete trips can be saved without one.
            if (this.IsUpdateTrip && this.IsCompleteTrip && string.IsNullOrEmpty(this.EndAddress))
            {
                this.ErrorMsgEndAddress = AppText.VAL0050.FormatWith("End location");
                isEndAddressValid = false;
            }
            else if (this.IsManual && !this.EndAddress.IsOnlyAllowedCharacters())
            {
                this.ErrorMsgEndAddress = AppText.VAL0006.FormatWith("End location", "point to point trip", "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !");
                isEndAddressValid = false;
            }
            else if (this.IsManual && this.EndAddress.Length > 150)
            {
                this.ErrorMsgEndAddress = AppText.VAL0007.FormatWith("End location", 150);
                isEndAddressValid = false;
            }
            else if (!this.IsManual && !string.IsNullOrEmpty(this.EndAddress) && this.StartAddress.ToLower().Trim() == this.EndAddress.ToLower().Trim())
            {
                if (!ignoreEqualityValidationMessage)
                {
                    // Mirror of the start check: the start field is flagged without text and the
                    // message appears on the end field.
                    this.ErrorMsgStartAddress = string.Empty;
                    this.IsStartAddressValid = false;
                    this.ErrorMsgEndAddress = AppText.VAL0022;
                }

                isEndAddressValid = false;
            }
            else
            {
                this.ErrorMsgEndAddress = string.Empty;
            }


            return isEndAddressValid;
        }

        /// <summary>
        /// Only manual mode is checked; in automatic mode the method returns true without touching
        /// the message. A value that is not a decimal fails, and an empty value fails only for a
        /// complete stored trip.
        /// </summary>
        public bool IsManualFieldValid()
        {
            var isManualFieldValid = true;

            if (this.IsManual)
            {
                if (!string.IsNullOrEmpty(this.ManualKm) && !ManualKm.IsStringDecimalNumber())
                {
                    this.ErrorMsgManualKm = AppText.VAL0009.FormatWith("Total km (manual)", "point to point trip");
                    isManualFieldValid = false;
                }
                else if (this.IsUpdateTrip && this.IsCompleteTrip && string.IsNullOrEmpty(this.ManualKm))
                {
                    this.ErrorMsgManualKm = AppText.VAL0008.FormatWith("Total km (manual)", "point to point trip");
                    isManualFieldValid = false;
                }
                else
                {
                    this.ErrorMsgManualKm = string.Empty;
                }
            }

            return isManualFieldValid;
        }

        public bool IsTotalKilometreFieldValid()
        {
            var isTotalKmFieldValid = true;
            // Both values are rounded to 2 places and the larger is checked, so an over-limit
            // value fails in either the manual field or the computed total. Example: total 30 and
            // manual 5 checks 30.
            var totalDistanceRounded = Math.Round(this.TotalDistance, 2);
            var manualKmRounded = Math.Round(this.ManualKm.StringToDecimal(), 2);

            if (!GeneralExpenseManager.IsDistanceValid(Math.Max(totalDistanceRounded, manualKmRounded).ToString()))
            {
                this.ErrorMsgTotalKm = AppText.VAL0018;
                isTotalKmFieldValid = false;
            }
            else
            {
                this.ErrorMsgTotalKm = string.Empty;
            }

            return isTotalKmFieldValid;
        }

        /// <summary>
        /// Runs the base checks first, then rejects dates before the start of financial year 2016
        /// and dates in any financial year listed in the upload records.
        /// </summary>
        public override bool ValidateTripDate()
        {
            if (!base.ValidateTripDate())
                return false;

            if (this.Date.Value < DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2016))
            {
                this.Date.ErrorText = AppText.VAL0002.FormatWith("2015");
                this.Date.IsValid = false;
                return false;
            }

            // Check if any invalid years are selected
            if (this._invalidYearsDueToUpload != null && this._invalidYearsDueToUpload.Count > 0
                && this._invalidYearsDueToUpload.Any(fy => fy.FinancialYear.Equals(this.Date.Value.FinancialYear())))
            {
                this.Date.ErrorText = AppText.VAL0005;
                this.Date.IsValid = false;
                return false;
            }

            this.Date.ErrorText = string.Empty;
            this.Date.IsValid = true;

            return true;
        }

        /// <summary>
        /// The warnings are queued on the main thread so their dialog can appear over the page.
        /// </summary>
        public override void OnAppearing()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                await this.DisplayWarningMessages();
            });

            base.OnAppearing();
        }

        public async Task DisplayWarningMessages()
        {
            try
            {
                // The warning is shown once across the app: the setting is set before the dialog
                // opens. It applies only to editable manual trips being updated.
                if (this.IsManual && this.IsUpdateTrip && !this.ReadOnlyMode && !Configuration.Settings.DisplayRecordWithInvalidFieldsMessage)
                {
                    if (this.UploadedFieldContainsInvalidCharacters())
                    {
                        Configuration.Settings.DisplayRecordWithInvalidFieldsMessage = true;
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0121.GetMessage(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Any of the three free-text fields outside the allowed character set triggers the
        /// warning.
        /// </summary>
        private bool UploadedFieldContainsInvalidCharacters()
        {
            return !this.ReasonForTravel.Value.IsOnlyAllowedCharacters() || !this.StartAddress.IsOnlyAllowedCharacters()
                   || !this.EndAddress.IsOnlyAllowedCharacters();
        }

        public void DisplayLoadingSpinner()
        {
            if (!this._isSpinnerDisplaying)
            {
                // The flag and the bound DisplaySpinner property are set together, so the view and
                // the overlay stay in step.
                this._isSpinnerDisplaying = this.DisplaySpinner = true;

                ServiceUtilities.Dialog.ShowLoadingOverlay();
            }
        }

        public async Task HideLoadingSpinner()
        {
            if (this._isSpinnerDisplaying)
            {
                // Clearing the flag before awaiting means a second call made during the await does
                // nothing.
                this._isSpinnerDisplaying = this.DisplaySpinner = false;

                await ServiceUtilities.Dialog.HideProgressOverlay();
            }
        }
    }
}
