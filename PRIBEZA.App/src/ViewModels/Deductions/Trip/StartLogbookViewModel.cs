/*
 * Backs the page where a user starts a vehicle logbook, either by recording a new one from
 * odometer readings or by entering the dates and use percentages of an existing one. The
 * constructor wraps or creates a VehicleLogbookModel, builds one ValidatableObject per input, then
 * Initialise loads the vehicle, its trips, closed logbooks and stored financial-year reading into
 * private fields that the validators read later. OnPropertyChanged revalidates a field when its
 * value changes and re-checks linked fields that already show an error. SaveCommand validates the
 * chosen branch, saves any purchase or financial-year reading, then the logbook, and leaves the
 * page. CancelCommand asks before discarding edits.
 */
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class StartLogbookViewModel : BaseViewModel<StartLogbookViewModel>
    {
        /// <summary>
        /// Financial-year gap that shows the MSG0092 dialog after an existing logbook is saved.
        /// HandleCommand compares it with exact equality, so a start exactly five financial years
        /// back shows the dialog and a start six years back does not.
        /// </summary>
        static int VALID_LOGBOOK_PERIOD = 5;
        /// <summary>
        /// Selects the branch in HandleCommand: Cancel leaves through HandleLeaveRecord, and
        /// EndOrNewLogbook validates and saves.
        /// </summary>
        public enum CommandType
        {
            EndOrNewLogbook,
            Cancel
        }
        /// <summary>
        /// Readings and message that NewLogbookOdometerReading is checked against.
        /// InitialiseValidReadingsForStartReading rebuilds both whenever a valid new start date is
        /// entered.
        /// </summary>
        private List<TripOdometerReadingModel> _startLogbookValidTrips = default;
        /// <summary>
        /// Counterpart for the financial-year odometer field. It is built once in Initialise from
        /// the financial-year boundary date and is not rebuilt when other inputs change.
        /// </summary>
        private List<TripOdometerReadingModel> _financialYearValidTrips = default;
        private string _validTripDetails = default;
        private string _startLogbookValidTripsMessage = "";
        private string _financialYearValidTripsMessage = "";
        /// <summary>
        /// Latest closed logbook for the vehicle in the current financial year. When present, its
        /// finish date bounds both the new and the existing start date.
        /// </summary>
        private VehicleLogbookModel _latestClosedLogbook;
        /// <summary>
        /// Only its FinancialYearOdometerReadingId is read, in Initialise, to preset the purchase
        /// switch.
        /// </summary>
        private VehicleLogbookModel _previousClosedLogbookTripType;
        /// <summary>
        /// Lowest trip reading for the vehicle. When it is not null, the purchase odometer is
        /// checked against its StartReading.
        /// </summary>
        private TripOdometerReadingModel _lowestTripOdometerReading = default;
        /// <summary>
        /// Loaded in Initialise and reused on save. Null means no financial-year reading is stored
        /// yet, and SaveFinancialYearOdometerReading then creates one and reloads it.
        /// </summary>
        private FinancialYearOdometerReadingModel _previousFinancialYearOdometerReading;
        /// <summary>
        /// Read by the purchase-date check and by TripsFoundPriorToPurchase. It is null when the
        /// lookup finds no trip, which skips that check and makes the property false.
        /// </summary>
        private TripModel _earliestTripForVehicle;
        protected VehicleLogbookListItemModel ListItemModel;
        /// <summary>
        /// Baseline for HasUpdated. The date inputs start on the same day, so any date that differs
        /// from it counts as an edit.
        /// </summary>
        public DateTime TransactionOriginalDate { get; set; } = DateUtilities.DateTime.Now.Date;

        private ValidatableObject<StartLogbookViewModel, DateTime> _existingLogbookStartDate;
        private ValidatableObject<StartLogbookViewModel, DateTime> _existingLogbookEndDate;
        private bool _DisplayBusinessField;
        private bool _DisplayEmployeeField;

        private ValidatableObject<StartLogbookViewModel, string> _workUsePercentage;
        private ValidatableObject<StartLogbookViewModel, string> _selfEducationPercentage;
        private ValidatableObject<StartLogbookViewModel, string> _businessPercentage;
        private ValidatableObject<StartLogbookViewModel, DateTime> _newLogbookStartDate;
        private ValidatableObject<StartLogbookViewModel, string> _newLogbookOdometerReading;
        /// <summary>
        /// False means the financial-year reading is used for a new logbook, and true means the
        /// purchase reading is used; ValidateNewLogbook and HandleCommand branch on it.
        /// </summary>
        private bool _isPurchasedThisFinancialYearSwitch = false;
        private ValidatableObject<StartLogbookViewModel, DateTime> _newLogbookPurchaseDate;
        private ValidatableObject<StartLogbookViewModel, string> _NewLogbookFinancialYearOdometerField;
        private ValidatableObject<StartLogbookViewModel, string> _NewLogbookPurchaseOdometerField;
        private bool _DisplayNewPurchaseFieldPanel = false;
        /// <summary>
        /// Starts true while DisplayNewPurchaseFieldPanel starts false, matching the switch's
        /// initial false, so the financial-year reading panel shows until the switch is turned on.
        /// </summary>
        private bool _DisplayNewLogbookFinanicalYearReadingPanel = true;
        private bool _DisplayNewLogbookPanel = false;
        private bool _DisplayExistingLogbookPanel = false;
        /// <summary>
        /// Switch value after Initialise. HasUpdated compares against it, so toggling the switch
        /// counts as a change even when nothing else was edited.
        /// </summary>
        private bool _isPurchasedThisFinancialYearSwitchOriginalValue = false;
        /// <summary>
        /// Holds the description text, not the enum value; panels, HasUpdated and HandleCommand
        /// compare it with GetDescription results.
        /// </summary>
        private string _selectedLogbookType = EnumExtensions.GetDescription(LogbookOptions.SelectAnOption);
        private string _ErrorMessageLogbookType = "";

        /// <summary>
        /// Get-only, so it is assigned only in the constructor; HandleCommand writes into this same
        /// instance before saving it.
        /// </summary>
        public VehicleLogbookModel DataModel { get; }

        /// <summary>
        /// Uses the list item's existing logbook when it has one, otherwise a fresh model carrying
        /// the list item's VehicleID, which Initialise then uses to load the vehicle.
        /// </summary>
        public StartLogbookViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors, VehicleLogbookListItemModel modelData) : base(analyticsContext, announceAccessibilityErrors)
        {
            ListItemModel = modelData;
            if (modelData.LogbookModel != null)
            {
                DataModel = modelData.LogbookModel;
            }
            else
            {
                DataModel = new VehicleLogbookModel { VehicleID = ListItemModel.VehicleID };
            }
            // The ValidatableObject instances must exist before Initialise runs, because
            // Initialise reads NewLogbookStartDate and assigns several Value properties; with null
            // objects those steps would throw and be logged, leaving the page half loaded.
            InitialiseValidatableObjects();
            Initialise();
        }

        /// <summary>
        /// Every input starts as today's date or an empty string, and HasUpdated treats exactly
        /// these starting values as unchanged. Each name string given to an object matches its
        /// property name.
        /// </summary>
        private void InitialiseValidatableObjects()
        {
            NewLogbookStartDate = new ValidatableObject<StartLogbookViewModel, DateTime>(this, "NewLogbookStartDate", DateUtilities.DateTime.Now.Date);
            NewLogbookOdometerReading = new ValidatableObject<StartLogbookViewModel, string>(this, "NewLogbookOdometerReading", string.Empty);
            NewLogbookPurchaseDate = new ValidatableObject<StartLogbookViewModel, DateTime>(this, "NewLogbookPurchaseDate", DateUtilities.DateTime.Now.Date);
            NewLogbookFinancialYearOdometerField = new ValidatableObject<StartLogbookViewModel, string>(this, "NewLogbookFinancialYearOdometerField", string.Empty);
            NewLogbookPurchaseOdometerField = new ValidatableObject<StartLogbookViewModel, string>(this, "NewLogbookPurchaseOdometerField", string.Empty);
            ExistingLogbookStartDate = new ValidatableObject<StartLogbookViewModel, DateTime>(this, "ExistingLogbookStartDate", DateUtilities.DateTime.Now.Date);
            ExistingLogbookEndDate = new ValidatableObject<StartLogbookViewModel, DateTime>(this, "ExistingLogbookEndDate", DateUtilities.DateTime.Now.Date);
            WorkUsePercentage = new ValidatableObject<StartLogbookViewModel, string>(this, "WorkUsePercentage", string.Empty);
            SelfEducationPercentage = new ValidatableObject<StartLogbookViewModel, string>(this, "SelfEducationPercentage", string.Empty);
            BusinessPercentage = new ValidatableObject<StartLogbookViewModel, string>(this, "BusinessPercentage", string.Empty);
        }

        /// <summary>
        /// Handles change events for field values, whose names are the property name plus ".Value".
        /// A field is revalidated only when IsFirstLoad is false. When the changed field passes,
        /// related fields that already carry error text are revalidated too, so an error that
        /// depended on the old value clears; related fields without an error are left alone. Any
        /// exception is logged and swallowed.
        /// </summary>
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first, before any validation here.
                base.OnPropertyChanged(sender, e);

                if (e.PropertyName == nameof(NewLogbookStartDate) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        // A valid new start date changes which trip readings count as valid, so
                        // the list is rebuilt before the odometer reading is re-checked against
                        // it. An invalid date leaves the previous list in place.
                        if (ValidateNewLogbookStartDate())
                        {
                            InitialiseValidReadingsForStartReading();
                            ValidateNewLogbookOdometerReading();
                        }
                    }
                }
                else if (e.PropertyName == nameof(NewLogbookOdometerReading) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateNewLogbookOdometerReading())
                        {
                            // The purchase reading and the financial-year reading are both
                            // compared with this start reading, so the one in use for the current
                            // switch position is re-checked when it already shows an error.
                            if (IsPurchasedThisFinancialYearSwitch)
                            {
                                if (!string.IsNullOrEmpty(NewLogbookPurchaseOdometerField.ErrorText))
                                {
                                    ValidateNewLogbookPurchaseOdometerField();
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(NewLogbookFinancialYearOdometerField.ErrorText))
                                {
                                    ValidateNewLogbookFinancialYearOdometerField();
                                }
                            }
                        }
                    }
                }
                else if (e.PropertyName == nameof(NewLogbookPurchaseDate) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateNewLogbookPurchaseDate())
                        {
                            // Unlike the other branches, a valid purchase date validates the
                            // purchase reading straight away, even when that field showed no
                            // error.
                            ValidateNewLogbookPurchaseOdometerField();
                        }
                    }
                    // Raised on every purchase-date change, outside the IsFirstLoad check.
                    TriggerPropertyChanged("TripsFoundPriorToPurchase");
                }
                else if (e.PropertyName == nameof(NewLogbookFinancialYearOdometerField) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        // With &&, the start reading is re-checked only when this field passes and
                        // the start reading currently has error text.
                        if (ValidateNewLogbookFinancialYearOdometerField() && !string.IsNullOrEmpty(NewLogbookOdometerReading.ErrorText))
                        {
                            ValidateNewLogbookOdometerReading();
                        }
                    }
                }
                else if (e.PropertyName == nameof(NewLogbookPurchaseOdometerField) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateNewLogbookPurchaseOdometerField() && !string.IsNullOrEmpty(NewLogbookOdometerReading.ErrorText))
                        {
                            ValidateNewLogbookOdometerReading();
                        }
                    }
                }
                else if (e.PropertyName == nameof(ExistingLogbookStartDate) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        // The end-date check also takes the start date, so a passing start date
                        // re-checks an end date that currently shows an error. The end-date branch
                        // below mirrors this in the other direction.
                        if (ValidateExistingLogbookStartDate() && (ExistingLogbookEndDate.ErrorText != string.Empty))
                        {
                            ValidateExistingLogbookEndDate();
                        }
                    }
                }
                else if (e.PropertyName == nameof(ExistingLogbookEndDate) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateExistingLogbookEndDate() && (ExistingLogbookStartDate.ErrorText != string.Empty))
                        {
                            ValidateExistingLogbookStartDate();
                        }
                    }
                }
                else if (e.PropertyName == nameof(WorkUsePercentage) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        // Each percentage is validated together with the other two. A passing
                        // field therefore re-checks any sibling still showing an error, so an
                        // error on self-education that arose from the combined values can clear
                        // when work use is corrected.
                        if (ValidateWorkUsePercentage())
                        {
                            if (!string.IsNullOrEmpty(SelfEducationPercentage.ErrorText))
                            {
                                ValidateSelfEducationPercentage();
                            }
                            if (!string.IsNullOrEmpty(BusinessPercentage.ErrorText))
                            {
                                ValidateBusinessPercentage();
                            }
                        }
                    }
                }
                else if (e.PropertyName == nameof(SelfEducationPercentage) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateSelfEducationPercentage())
                        {
                            if (!string.IsNullOrEmpty(WorkUsePercentage.ErrorText))
                            {
                                ValidateWorkUsePercentage();
                            }
                            if (!string.IsNullOrEmpty(BusinessPercentage.ErrorText))
                            {
                                ValidateBusinessPercentage();
                            }
                        }
                    }
                }
                else if (e.PropertyName == nameof(BusinessPercentage) + ".Value")
                {
                    if (!IsFirstLoad)
                    {
                        if (ValidateBusinessPercentage())
                        {
                            if (!string.IsNullOrEmpty(SelfEducationPercentage.ErrorText))
                            {
                                ValidateSelfEducationPercentage();
                            }
                            if (!string.IsNullOrEmpty(WorkUsePercentage.ErrorText))
                            {
                                ValidateWorkUsePercentage();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Each read of these properties builds a new Command. Both route to HandleCommand, which
        /// is async void, so control returns to the caller at its first await.
        /// </summary>
        public ICommand CancelCommand => new Command(() => HandleCommand(CommandType.Cancel));
        public ICommand SaveCommand => new Command(() => HandleCommand(CommandType.EndOrNewLogbook));

        #region Public Properties

        public string ValidTripDetails
        {
            get => _validTripDetails;
            set
            {
                if (_validTripDetails != value)
                {
                    _validTripDetails = value;
                    TriggerPropertyChanged(nameof(ValidTripDetails));
                }
            }
        }

        public ValidatableObject<StartLogbookViewModel, DateTime> ExistingLogbookStartDate
        {
            get => _existingLogbookStartDate;
            set { if (_existingLogbookStartDate != value) _existingLogbookStartDate = value; }
        }
        public ValidatableObject<StartLogbookViewModel, DateTime> ExistingLogbookEndDate
        {
            get => _existingLogbookEndDate;
            set { if (_existingLogbookEndDate != value) _existingLogbookEndDate = value; }
        }

        /// <summary>
        /// Also decides whether BusinessPercentage counts in HasUpdated.
        /// </summary>
        public bool DisplayBusinessField
        {
            get => _DisplayBusinessField;
            set
            {
                if (_DisplayBusinessField != value)
                {
                    _DisplayBusinessField = value;
                    TriggerPropertyChanged("DisplayBusinessField");
                }
            }
        }

        public bool DisplayEmployeeField
        {
            get => _DisplayEmployeeField;
            set
            {
                if (_DisplayEmployeeField != value)
                {
                    _DisplayEmployeeField = value;
                    TriggerPropertyChanged("DisplayEmployeeField");
                }
            }
        }

        public ValidatableObject<StartLogbookViewModel, string> WorkUsePercentage
        {
            get => _workUsePercentage;
            set { if (_workUsePercentage != value) _workUsePercentage = value; }
        }
        public ValidatableObject<StartLogbookViewModel, string> SelfEducationPercentage
        {
            get => _selfEducationPercentage;
            set { if (_selfEducationPercentage != value) _selfEducationPercentage = value; }
        }
        public ValidatableObject<StartLogbookViewModel, string> BusinessPercentage
        {
            get => _businessPercentage;
            set { if (_businessPercentage != value) _businessPercentage = value; }
        }
        public ValidatableObject<StartLogbookViewModel, DateTime> NewLogbookStartDate
        {
            get => _newLogbookStartDate;
            set { if (_newLogbookStartDate != value) _newLogbookStartDate = value; }
        }
        public ValidatableObject<StartLogbookViewModel, string> NewLogbookOdometerReading
        {
            get => _newLogbookOdometerReading;
            set { if (_newLogbookOdometerReading != value) _newLogbookOdometerReading = value; }
        }
        public bool IsPurchasedThisFinancialYearSwitch
        {
            get => _isPurchasedThisFinancialYearSwitch;
            set
            {
                if (_isPurchasedThisFinancialYearSwitch != value)
                {
                    _isPurchasedThisFinancialYearSwitch = value;
                    TriggerPropertyChanged(nameof(IsPurchasedThisFinancialYearSwitch));
                    // Keeps the two reading panels opposite to the switch: on true the purchase
                    // panel shows and the financial-year panel hides, and on false the reverse.
                    DisplayNewPurchaseFieldPanel = _isPurchasedThisFinancialYearSwitch;
                    DisplayNewLogbookFinanicalYearReadingPanel = !_isPurchasedThisFinancialYearSwitch;
                    //This is to refresh the display message
                    TriggerPropertyChanged(nameof(TripsFoundPriorToPurchase));
                }
            }
        }

        public ValidatableObject<StartLogbookViewModel, DateTime> NewLogbookPurchaseDate
        {
            get => _newLogbookPurchaseDate; set { if (_newLogbookPurchaseDate != value) _newLogbookPurchaseDate = value; }
        }

        /// <summary>
        /// True only when the switch is on and the vehicle's earliest trip falls before 1 July of
        /// FinancialYear − 1. For example, with FinancialYear N, a trip on 30 June of N − 1 counts
        /// and one on 1 July of N − 1 does not. It has no backing field, so views learn of changes
        /// only through the explicit TriggerPropertyChanged calls for it.
        /// </summary>
        public bool TripsFoundPriorToPurchase
            => IsPurchasedThisFinancialYearSwitch && _earliestTripForVehicle != null && _earliestTripForVehicle.Date < new DateTime(FinancialYear - 1, 7, 1);

        public ValidatableObject<StartLogbookViewModel, string> NewLogbookFinancialYearOdometerField
        {
            get => _NewLogbookFinancialYearOdometerField;
            set { if (_NewLogbookFinancialYearOdometerField != value) _NewLogbookFinancialYearOdometerField = value; }
        }
        public ValidatableObject<StartLogbookViewModel, string> NewLogbookPurchaseOdometerField
        {
            get => _NewLogbookPurchaseOdometerField;
            set { if (_NewLogbookPurchaseOdometerField != value) _NewLogbookPurchaseOdometerField = value; }
        }
        public bool DisplayNewPurchaseFieldPanel
        {
            get => _DisplayNewPurchaseFieldPanel;
            set
            {
                if (_DisplayNewPurchaseFieldPanel != value)
                {
                    _DisplayNewPurchaseFieldPanel = value;
                    TriggerPropertyChanged("DisplayNewPurchaseFieldPanel");
                }
            }
        }
        public bool DisplayNewLogbookFinanicalYearReadingPanel
        {
            get => _DisplayNewLogbookFinanicalYearReadingPanel;
            set
            {
                if (_DisplayNewLogbookFinanicalYearReadingPanel != value)
                {
                    _DisplayNewLogbookFinanicalYearReadingPanel = value;
                    TriggerPropertyChanged("DisplayNewLogbookFinanicalYearReadingPanel");
                }
            }
        }

        public bool DisplayNewLogbookPanel
        {
            get => _DisplayNewLogbookPanel;
            set
            {
                if (_DisplayNewLogbookPanel != value)
                {
                    _DisplayNewLogbookPanel = value;
                    TriggerPropertyChanged(nameof(DisplayNewLogbookPanel));
                }
            }
        }

        public bool DisplayExistingLogbookPanel
        {
            get => _DisplayExistingLogbookPanel;
            set
            {
                if (_DisplayExistingLogbookPanel != value)
                {
                    _DisplayExistingLogbookPanel = value;
                    TriggerPropertyChanged(nameof(DisplayExistingLogbookPanel));
                }
            }
        }

        public string SelectedLogbookType
        {
            get => _selectedLogbookType;
            set
            {
                if (_selectedLogbookType != value)
                {
                    _selectedLogbookType = value;
                    // Exactly one panel shows for each of the two real options and neither shows
                    // for SelectAnOption. SelectedLogbookTypeDescription has no setter, so it also
                    // gets its own change event.
                    DisplayNewLogbookPanel = (_selectedLogbookType == EnumExtensions.GetDescription(LogbookOptions.RecordNewLogbook));
                    DisplayExistingLogbookPanel = (_selectedLogbookType == EnumExtensions.GetDescription(LogbookOptions.ExistingLogbook));
                    TriggerPropertyChanged(nameof(SelectedLogbookType));
                    TriggerPropertyChanged(nameof(SelectedLogbookTypeDescription));
                }
            }
        }

        public string SelectedLogbookTypeDescription => _selectedLogbookType;
        /// <summary>
        /// The picker entries come from the LogbookOptions enum through EnumExtensions.
        /// </summary>
        public List<string> LogbookTypes => EnumExtensions.GetListOfEnumValues<LogbookOptions>();

        public string ErrorMessageLogbookType
        {
            get => _ErrorMessageLogbookType;
            set
            {
                if (_ErrorMessageLogbookType != value)
                {
                    _ErrorMessageLogbookType = value;
                    TriggerPropertyChanged(nameof(ErrorMessageLogbookType));
                }
            }
        }

        public decimal FirstVehicleHighestKm { get; set; }

        /// <summary>
        /// The Description texts are the strings held in SelectedLogbookType and compared
        /// throughout this class.
        /// </summary>
        public enum LogbookOptions
        {
            [Description("Select an option")]
            SelectAnOption = 0,
            [Description("Record a new logbook")]
            RecordNewLogbook = 1,
            [Description("Enter details of existing logbook")]
            ExistingLogbook = 2
        }

        /// <summary>
        /// Recomputed from the current date on every read rather than cached.
        /// </summary>
        public int FinancialYear => DateUtilities.DateTime.Now.FinancialYear();

        public string VehicleName { get; set; }

        public VehicleModel SelectedVehicle { get; set; }

        #endregion

        #region Logic

        /// <summary>
        /// Loads everything the validators and HasUpdated rely on. If any step throws, the
        /// exception is logged and the steps after it do not run, leaving the later fields at their
        /// defaults.
        /// </summary>
        public void Initialise()
        {
            try
            {
                // The business and employee percentage inputs are shown only for client types that
                // are active.
                DisplayBusinessField = ClientTypeManager.Instance.GetClientType(ClientType.SoleTrader).IsActive;
                DisplayEmployeeField = ClientTypeManager.Instance.GetClientType(ClientType.Employee).IsActive;

                // GetValueOrDefault turns a missing VehicleID into 0 before the lookup.
                SelectedVehicle = VehicleManager.Instance.GetVehicle(DataModel.VehicleID.GetValueOrDefault());

                var purchaseFinancialYear = SelectedVehicle.VehiclePurchaseDate.FinancialYear();
                VehicleName = SelectedVehicle.VehicleRegistration;

                // Fetched once here; ValidateNewLogbookPurchaseOdometerField reads it on every
                // check.
                _lowestTripOdometerReading = TripManager.Instance.GetLowestOrHighestOdometerReading(SelectedVehicle.PK, lowest: true);

                // Both reading lists need SelectedVehicle, so they are built only after it is
                // loaded. The start-reading list uses NewLogbookStartDate's current value, which
                // is still today's date at this point.
                InitialiseValidReadingsForStartReading();
                InitialiseValidReadingsForFinancialYearReading();

                _previousFinancialYearOdometerReading =
                    FinancialYearOdometerReadingManager.Instance.GetFinancialYearOdometerReading(
                        FinancialYear, SelectedVehicle.PK);
                _latestClosedLogbook = VehicleLogbookManager.Instance.GetLatestClosedLogbookByVehicle(SelectedVehicle.PK,
                    FinancialYear);
                _previousClosedLogbookTripType =
                    VehicleLogbookManager.Instance.GetLastestClosedTripTypeLogbook(SelectedVehicle.PK,
                        FinancialYear);
                _earliestTripForVehicle = TripManager.Instance.GetEarliestTripForVehicle(SelectedVehicle.PK);

                if (_previousFinancialYearOdometerReading != null)
                {
                    // Prefills the financial-year reading from the stored record so a saved value
                    // reappears. HasUpdated later compares the field against the same text.
                    NewLogbookFinancialYearOdometerField.Value = _previousFinancialYearOdometerReading.StartOdometerReading.ToString();
                }

                // The purchase date is copied only when a purchase odometer is stored; otherwise
                // NewLogbookPurchaseDate keeps today's date.
                if (SelectedVehicle.VehiclePurchaseOdometer != null)
                {
                    var startOdometerReading = (decimal)SelectedVehicle.VehiclePurchaseOdometer;
                    NewLogbookPurchaseDate.Value = SelectedVehicle.VehiclePurchaseDate;
                    NewLogbookPurchaseOdometerField.Value = startOdometerReading.ToString();
                }

                if (_previousClosedLogbookTripType != null)
                {
                    // The switch turns on when the last closed logbook's
                    // FinancialYearOdometerReadingId is null and off when it has one. With no such
                    // logbook the switch stays false. Setting it through the property also updates
                    // both panels.
                    IsPurchasedThisFinancialYearSwitch = !(_previousClosedLogbookTripType.FinancialYearOdometerReadingId != null);
                }
                // Recorded after any change above, so HasUpdated measures edits against the loaded
                // state.
                _isPurchasedThisFinancialYearSwitchOriginalValue = IsPurchasedThisFinancialYearSwitch;

            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

        }

        /// <summary>
        /// Creates the current financial year's record when none was loaded, sets its
        /// StartOdometerReading from the field text and saves it. A newly created record is read
        /// back after saving, so the PK that HandleCommand then reads comes from the stored record.
        /// Errors are logged and not rethrown, so the caller carries on.
        /// </summary>
        private void SaveFinancialYearOdometerReading()
        {
            try
            {
                var isFinancialYearNeverSaved = false;
                if (_previousFinancialYearOdometerReading == null)
                {
                    isFinancialYearNeverSaved = true;
                    _previousFinancialYearOdometerReading = new FinancialYearOdometerReadingModel();
                    _previousFinancialYearOdometerReading.FinancialYear = FinancialYear;
                    _previousFinancialYearOdometerReading.CreatedDate = DateUtilities.DateTime.Now;
                    _previousFinancialYearOdometerReading.VehicleId = SelectedVehicle.PK;

                }

                _previousFinancialYearOdometerReading.StartOdometerReading =
                    NewLogbookFinancialYearOdometerField.Value.StringToDecimal();

                FinancialYearOdometerReadingManager.Instance.SaveFinancialYearOdometerReading(
                    _previousFinancialYearOdometerReading);

                if (isFinancialYearNeverSaved)
                {
                    _previousFinancialYearOdometerReading =
                        FinancialYearOdometerReadingManager.Instance.GetFinancialYearOdometerReading(
                            FinancialYear, SelectedVehicle.PK);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Overwrites the vehicle's purchase odometer only when the field has text, but always
        /// overwrites the purchase date, then saves the vehicle. Errors are logged, and
        /// HandleCommand goes on to save the logbook either way.
        /// </summary>
        private void SavePurchaseDetails()
        {
            try
            {
                if (!NewLogbookPurchaseOdometerField.Value.IsNullOrEmpty())
                {
                    SelectedVehicle.VehiclePurchaseOdometer = NewLogbookPurchaseOdometerField.Value.StringToDecimal();
                }

                SelectedVehicle.VehiclePurchaseDate = NewLogbookPurchaseDate.Value;
                VehicleManager.Instance.SaveVehicle(SelectedVehicle);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// The single &amp; runs both validators even when the first fails, so each field gets its
        /// error text; the purchase pair works the same way. Only the readings for the current
        /// switch position are checked. For example, with the switch off, the purchase fields are
        /// ignored whatever they hold.
        /// </summary>
        private bool ValidateNewLogbook()
        {
            var valid = ValidateNewLogbookStartDate() &
                   ValidateNewLogbookOdometerReading();

            if (IsPurchasedThisFinancialYearSwitch)
            {
                var validPurchaseDetails =
                    ValidateNewLogbookPurchaseDate() &
                    ValidateNewLogbookPurchaseOdometerField();

                valid = valid && validPurchaseDetails;
            }
            else
            {
                var validFinancialYearField = ValidateNewLogbookFinancialYearOdometerField();
                valid = valid && validFinancialYearField;

            }

            return valid;
        }

        /// <summary>
        /// The zero-sum check runs first. When the three parsed percentages add up to 0, such as
        /// all three being 0, MSG0091 is shown and false is returned before any field validator
        /// runs, so no field shows error text. Otherwise all five validators run through single
        /// &amp;, so every failing field is marked at once.
        /// </summary>
        private async Task<bool> ValidateExistingLogbook()
        {

            if (WorkUsePercentage.Value.StringToDecimal() + BusinessPercentage.Value.StringToDecimal() + SelfEducationPercentage.Value.StringToDecimal() == 0)
            {
                var message = MessageResources.MSG0091.GetMessage();
                await Dialog.ShowMessageDialog(message, true);
                return false;
            }

            var valid = ValidateExistingLogbookStartDate() &
                        ValidateExistingLogbookEndDate() &
                        ValidateSelfEducationPercentage() &
                        ValidateWorkUsePercentage() &
                        ValidateBusinessPercentage();

            return valid;
        }

        /// <summary>
        /// Decides whether leaving should prompt. For a new logbook the checks run in order and
        /// stop at the first change found: a typed start reading, a start date other than
        /// TransactionOriginalDate, a toggled switch, then the reading field for the current switch
        /// position compared with its loaded value. Any selection other than RecordNewLogbook,
        /// including SelectAnOption, uses the existing-logbook checks.
        /// </summary>
        public bool HasUpdated()
        {
            var isNewLogbook = (SelectedLogbookType == EnumExtensions.GetDescription(LogbookOptions.RecordNewLogbook));
            var hasChanged = false;

            if (isNewLogbook)
            {
                hasChanged = NewLogbookOdometerReading.Value != string.Empty;

                if (!hasChanged)
                {

                    if (NewLogbookStartDate.Value.Date != TransactionOriginalDate.Date)
                    {
                        hasChanged = true;
                    }
                    else
                    {
                        if (_isPurchasedThisFinancialYearSwitchOriginalValue != IsPurchasedThisFinancialYearSwitch)
                        {
                            hasChanged = true;
                        }
                        else
                        {
                            if (IsPurchasedThisFinancialYearSwitch)
                            {
                                // to check if user has changed existing value
                                hasChanged = SelectedVehicle.VehiclePurchaseOdometer != null &&
                                    _NewLogbookPurchaseOdometerField.Value != SelectedVehicle.VehiclePurchaseOdometer.ToString();
                            }
                            else
                            {
                                if (_previousFinancialYearOdometerReading != null)
                                {
                                    // to check if user has changed existing value
                                    hasChanged = NewLogbookFinancialYearOdometerField.Value != _previousFinancialYearOdometerReading.StartOdometerReading.GetValueOrDefault().ToString();
                                }
                                else
                                {
                                    // there is no previous record
                                    hasChanged = NewLogbookFinancialYearOdometerField.Value != string.Empty;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Both dates start at TransactionOriginalDate, so moving either one counts as a
                // change. Otherwise any typed percentage counts, and BusinessPercentage is
                // considered only when its field is displayed.
                if (ExistingLogbookStartDate.Value.Date != TransactionOriginalDate.Date ||
                    ExistingLogbookEndDate.Value.Date != TransactionOriginalDate.Date)
                    hasChanged = true;
                else
                    hasChanged = SelfEducationPercentage.Value != string.Empty || WorkUsePercentage.Value != string.Empty ||
                                (DisplayBusinessField && (BusinessPercentage.Value != string.Empty));
            }

            return hasChanged;
        }
        /// <summary>
        /// Returns false only when there are changes and the user declines MSG0024, in which case
        /// the page stays open. On confirmation a LogbookCancel event is sent before leaving. With
        /// no changes, the page is left without asking and without the event. If an exception is
        /// logged, the result is returned as it stood.
        /// </summary>
        public async Task<bool> HandleLeaveRecord()
        {
            var result = true;
            try
            {
                if (HasUpdated())
                {
                    result = await Dialog.ShowMessageDialog(MessageResources.MSG0024.GetMessage(), true);
                    if (!result) return result;
                    AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.LogbookCancel);
                    await AppNavigation.PopCurrentPage();
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Drives Save and Cancel. Save validates the selected branch, fills DataModel, and stores
        /// any purchase or financial-year reading before the logbook. It then runs post-save steps
        /// by record type, sends analytics, schedules a backup notification, publishes
        /// LogbookSavedMessage and leaves the page. A failed validation announces an error and
        /// returns before anything is written. Exceptions are logged and the page stays open.
        /// </summary>
        private async void HandleCommand(CommandType type)
        {
            try
            {
                if (type == CommandType.Cancel)
                {
                    await HandleLeaveRecord();
                    return;
                }

                // Any selection other than RecordNewLogbook, including SelectAnOption, takes the
                // existing-logbook path.
                var isNewLogbook = (SelectedLogbookType == EnumExtensions.GetDescription(LogbookOptions.RecordNewLogbook));

                if (isNewLogbook)
                {
                    if (!ValidateNewLogbook())
                    {
                        await AnnounceAccessibilityErrors("Unable to save, error is detected.");
                        return;
                    }

                    // These are filled before the reading-specific branches, so DataModel holds
                    // the start date, start odometer and vehicle whichever branch runs.
                    DataModel.LogbookStartDate = NewLogbookStartDate.Value;
                    DataModel.StartOdometer = NewLogbookOdometerReading.Value.StringToDecimal();
                    DataModel.VehicleID = SelectedVehicle.PK;


                    if (IsPurchasedThisFinancialYearSwitch)
                    {
                        // MSG0148 warns when the purchase reading differs from the stored one,
                        // compared as strings. The dialog's result is not used, so saving
                        // continues either way.
                        if (SelectedVehicle.VehiclePurchaseOdometer != null)
                        {
                            if (NewLogbookPurchaseOdometerField.Value != SelectedVehicle.VehiclePurchaseOdometer.ToString())
                            {
                                var message = MessageResources.MSG0148.GetMessage(null, ParamsUtilities.ToArray("on purchase"));
                                await Dialog.ShowMessageDialog(message, true);
                            }
                        }

                        SavePurchaseDetails();

                        DataModel.LogbookRecordType = VehicleLogbookModel.LogbookType.WithPurchaseReading;
                    }
                    else
                    {
                        if (_previousFinancialYearOdometerReading != null)
                        {
                            // Warns only when a positive reading was already stored and the field
                            // now parses to a different number. A stored 0 or null, or a
                            // first-time entry, shows no warning, and the dialog's result is not
                            // used.
                            if (_previousFinancialYearOdometerReading.StartOdometerReading > 0 &&
                                _previousFinancialYearOdometerReading.StartOdometerReading !=
                                NewLogbookFinancialYearOdometerField.Value.StringToDecimal())
                            {
                                var message = MessageResources.MSG0148.GetMessage(null, ParamsUtilities.ToArray($"at 01/07/{FinancialYear - 1}"));
                                await Dialog.ShowMessageDialog(message, true);
                            }
                        }

                        DataModel.LogbookRecordType = VehicleLogbookModel.LogbookType.WithFinancialYear;

                        // The reading must be saved before its PK is copied. For a first entry,
                        // the record exists only after SaveFinancialYearOdometerReading has stored
                        // it and read it back.
                        SaveFinancialYearOdometerReading();


                        DataModel.FinancialYearOdometerReadingId = _previousFinancialYearOdometerReading.PK;
                    }
                }
                else
                {
                    if (!await ValidateExistingLogbook())
                    {
                        await AnnounceAccessibilityErrors("Unable to save, error is detected.");
                        return;
                    }

                    // For an existing logbook, each trip flag is set when its percentage is above
                    // 0. For example, work use "40" with the other two at 0 sets only
                    // WorkTripsFlag.
                    DataModel.LogbookRecordType = VehicleLogbookModel.LogbookType.UsingPercentageOnly;
                    DataModel.LogbookStartDate = ExistingLogbookStartDate.Value;
                    DataModel.LogbookFinishDate = ExistingLogbookEndDate.Value;

                    DataModel.SelfEducationPercentage = SelfEducationPercentage.Value.StringToDecimal();
                    DataModel.SelfEducationTripsFlag = (DataModel.SelfEducationPercentage > 0);

                    DataModel.WorkUsePercentage = WorkUsePercentage.Value.StringToDecimal();
                    DataModel.WorkTripsFlag = (DataModel.WorkUsePercentage > 0);

                    DataModel.BusinessPercentage = BusinessPercentage.Value.StringToDecimal();
                    DataModel.BusinessTripsFlag = (DataModel.BusinessPercentage > 0);

                    // MSG0090 appears when business use is combined with work or self-education
                    // use. It is informational, and saving continues afterwards.
                    if (DataModel.WorkUsePercentage > 0 ||
                            DataModel.SelfEducationPercentage > 0)
                    {
                        if (DataModel.BusinessPercentage > 0)
                        {
                            await Dialog.ShowMessageDialog(MessageResources.MSG0090.GetMessage(), true);
                        }
                    }
                }

                // Saved once for both branches, after any purchase or financial-year reading has
                // been stored.
                VehicleLogbookManager.Instance.SaveVehicleLogbook(DataModel);

                // For existing logbooks, FinancialYear minus the start date's financial year is
                // compared with VALID_LOGBOOK_PERIOD; a start in financial year N − 5 gives 5 and
                // shows MSG0092. With logbookYear = FinancialYear − 1, the first message parameter
                // is logbookYear − 1 and the second is logbookYear's text with its first two
                // characters removed, which is the last two digits of a four-digit year.
                if (DataModel.LogbookRecordType == VehicleLogbookModel.LogbookType.UsingPercentageOnly)
                {
                    var year = ExistingLogbookStartDate.Value.FinancialYear();

                    if (FinancialYear - year == VALID_LOGBOOK_PERIOD)
                    {
                        var logbookYear = FinancialYear - 1;
                        var message = MessageResources.MSG0092.GetMessage(null, ParamsUtilities.ToArray(logbookYear - 1, logbookYear.ToString().Remove(0, 2)));
                        await Dialog.ShowMessageDialog(message, true);
                    }
                }
                else
                {
                    // For new logbooks, the vehicle's open logbook is fetched after saving. When
                    // it has a start odometer, AddTripsToLogbook is called with that reading, the
                    // open logbook's PK and the vehicle's PK.
                    var previousOpenedLogbook = VehicleLogbookManager.Instance.GetOpenLogbook(SelectedVehicle.PK);
                    if (previousOpenedLogbook.StartOdometer != null)
                        TripManager.Instance.AddTripsToLogbook((decimal)previousOpenedLogbook.StartOdometer, previousOpenedLogbook.PK, SelectedVehicle.PK);


                }

                AnalyticsUtilities.SendEvent(AnalyticsContext, isNewLogbook ? EventName.LogbookStart : EventName.LogbookAdd);


                await NotificationManager.ScheduleBackupNotification();
                // PublishAsync is not awaited, so the page is popped without waiting for
                // subscribers.
                ServiceUtilities.Messenger.PublishAsync<LogbookSavedMessage>(new LogbookSavedMessage(this));
                await AppNavigation.PopCurrentPage();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// async void, so callers cannot await it; the caller continues while the dialog is open.
        /// </summary>
        public async void ShowFirstUseDialog()
        {
            await Dialog.ShowMessageDialog(MessageResources.MSG0089.GetMessage(), true);
        }

        /// <summary>
        /// Builds the readings that the financial-year odometer is checked against. The boundary is
        /// 1 July of FinancialYear − 1. Readings for that date are fetched, narrowed by
        /// GetStartOfFinancialYearValidReadings, passed through GetNewAvailableReadings and
        /// summarised into _financialYearValidTripsMessage. foundEarlierTrips is passed by ref, and
        /// its value afterwards is not used here.
        /// </summary>
        private void InitialiseValidReadingsForFinancialYearReading()
        {

            try
            {
                var selectedDate = new DateTime(FinancialYear - 1, 7, 1);
                var odoReadings =
                    MyDeductionsValidationManager.GetOdometerReadings(
                        SelectedVehicle.PK, selectedDate, TripOdometerReadingModel.FieldType.FinancialYearField);
                var foundEarlierTrips = true;
                odoReadings = MyDeductionsValidationManager.GetStartOfFinancialYearValidReadings(SelectedVehicle,
                    odoReadings, FinancialYear);
                _financialYearValidTrips =
                    MyDeductionsValidationManager.GetNewAvailableReadings(odoReadings, selectedDate, true);
                _financialYearValidTripsMessage =
                    MyDeductionsValidationManager.GetReadingsMessageDetails(_financialYearValidTrips,
                        ref foundEarlierTrips, true);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Same steps for the new start date, without the start-of-financial-year narrowing. It is
        /// called from Initialise and again after each valid start-date change. On an exception,
        /// whichever of the two fields was not yet assigned keeps its earlier value.
        /// </summary>
        private void InitialiseValidReadingsForStartReading()
        {
            try
            {
                var StartDate = NewLogbookStartDate;
                var foundEarlierTrips = true;
                var odoReadings = MyDeductionsValidationManager.GetOdometerReadings(SelectedVehicle.PK,
                    StartDate.Value, TripOdometerReadingModel.FieldType.FinancialYearField);
                _startLogbookValidTrips =
                    MyDeductionsValidationManager.GetNewAvailableReadings(odoReadings, StartDate.Value, true);
                _startLogbookValidTripsMessage =
                    MyDeductionsValidationManager.GetReadingsMessageDetails(_startLogbookValidTrips,
                        ref foundEarlierTrips, true);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override void OnAppearing()
        {
            if (IsFirstLoad)
            {
                // Configuration.Settings.LogbookMessage is set before the dialog shows, so the first-use dialog
                // appears once and never again after any value is stored.
                if (!Configuration.Settings.LogbookMessage.HasValue)
                {
                    Configuration.Settings.LogbookMessage = true;
                    // ShowFirstUseDialog is not awaited, so base.OnAppearing runs while the dialog
                    // may still be showing.
                    ShowFirstUseDialog();
                }
            }
            base.OnAppearing();
        }

        /// <summary>
        /// Each Validate method follows one pattern: clear ErrorText, build a message from checks
        /// that each run only while the previous one returned empty text, store it, and set IsValid
        /// to whether it is empty. On an exception it logs and returns false with ErrorText left
        /// cleared. Here the date is checked on its own first, then, when a closed logbook exists,
        /// against that logbook's finish date, with a missing finish date read as DateTime's
        /// default.
        /// </summary>
        private bool ValidateNewLogbookStartDate()
        {
            try
            {

                NewLogbookStartDate.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateNewLogbookStartDate(NewLogbookStartDate.Value);


                if (_latestClosedLogbook != null && errorMessage == string.Empty)
                {
                    errorMessage = MyDeductionsValidationManager.ValidateDatePriorLatestLogbookDate(NewLogbookStartDate.Value,
                        _latestClosedLogbook.LogbookFinishDate.GetValueOrDefault());
                }

                NewLogbookStartDate.ErrorText = errorMessage;

                if (NewLogbookStartDate.ErrorText == string.Empty)
                {
                    NewLogbookStartDate.IsValid = true;
                }
                else
                {
                    NewLogbookStartDate.IsValid = false;
                }

                return NewLogbookStartDate.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Checks the typed start reading against the list and message last built by
        /// InitialiseValidReadingsForStartReading, so the result reflects the start date in force
        /// when that list was last rebuilt.
        /// </summary>
        private bool ValidateNewLogbookOdometerReading()
        {
            try
            {

                NewLogbookOdometerReading.ErrorText = string.Empty;
                var errorMessage = MyDeductionsValidationManager.ValidateOdometerReading(NewLogbookOdometerReading.Value,
                    _startLogbookValidTrips, _startLogbookValidTripsMessage);

                NewLogbookOdometerReading.ErrorText = errorMessage;

                if (NewLogbookOdometerReading.ErrorText == string.Empty)
                {
                    NewLogbookOdometerReading.IsValid = true;
                }
                else
                {
                    NewLogbookOdometerReading.IsValid = false;
                }

                return NewLogbookOdometerReading.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Runs two checks: the reading against the financial-year list, then, only if that passes,
        /// that it is not higher than the new logbook's start reading. The second check depends on
        /// NewLogbookOdometerReading, which is why changes there re-check this field.
        /// </summary>
        private bool ValidateNewLogbookFinancialYearOdometerField()
        {
            try
            {

                NewLogbookFinancialYearOdometerField.ErrorText = string.Empty;
                var errorMessage = MyDeductionsValidationManager.ValidateOdometerReading(NewLogbookFinancialYearOdometerField.Value,
                    _financialYearValidTrips, _financialYearValidTripsMessage);

                if (errorMessage == string.Empty)
                {
                    errorMessage = MyDeductionsValidationManager.ValidateReadingNotHigherThanStartReading(NewLogbookFinancialYearOdometerField.Value,
                                NewLogbookOdometerReading.Value);
                }

                NewLogbookFinancialYearOdometerField.ErrorText = errorMessage;

                if (NewLogbookFinancialYearOdometerField.ErrorText == string.Empty)
                {
                    NewLogbookFinancialYearOdometerField.IsValid = true;
                }
                else
                {
                    NewLogbookFinancialYearOdometerField.IsValid = false;
                }

                return NewLogbookFinancialYearOdometerField.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first message. The date is checked against the
        /// current financial year, then against NewLogbookStartDate, then, only when the vehicle
        /// has a recorded earliest trip, against that trip's date.
        /// </summary>
        private bool ValidateNewLogbookPurchaseDate()
        {
            try
            {

                NewLogbookPurchaseDate.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateCurrentFinancialYear(NewLogbookPurchaseDate.Value);

                if (errorMessage == string.Empty)
                {
                    errorMessage = MyDeductionsValidationManager.ValidateLogbookStartDateBeforeOrOnEndDate(NewLogbookPurchaseDate.Value,
                        NewLogbookStartDate.Value);
                }

                if (errorMessage == string.Empty)
                {
                    if (_earliestTripForVehicle != null)
                    {
                        errorMessage = MyDeductionsValidationManager.ValidatePurchaseVehicleDate(NewLogbookPurchaseDate.Value,
                          _earliestTripForVehicle.Date);
                    }
                }

                NewLogbookPurchaseDate.ErrorText = errorMessage;

                if (NewLogbookPurchaseDate.ErrorText == string.Empty)
                {
                    NewLogbookPurchaseDate.IsValid = true;
                }
                else
                {
                    NewLogbookPurchaseDate.IsValid = false;
                }

                return NewLogbookPurchaseDate.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// No trip list is passed to the first check, so only the value itself is checked there.
        /// When a lowest trip reading exists, the value is then compared with that trip's
        /// StartReading. Finally it is checked against the new logbook's start reading.
        /// </summary>
        private bool ValidateNewLogbookPurchaseOdometerField()
        {
            try
            {

                NewLogbookPurchaseOdometerField.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateOdometerReading(NewLogbookPurchaseOdometerField.Value, null, null);

                if (errorMessage == string.Empty)
                {
                    if (_lowestTripOdometerReading != null)
                    {
                        errorMessage =
                            MyDeductionsValidationManager.ValidatePurchaseReadingField(
                                NewLogbookPurchaseOdometerField.Value.StringToDecimal(),
                                _lowestTripOdometerReading.StartReading);
                    }
                }

                if (errorMessage == string.Empty)
                {
                    errorMessage = MyDeductionsValidationManager.ValidateReadingNotHigherThanStartReading(NewLogbookPurchaseOdometerField.Value,
                        NewLogbookOdometerReading.Value);
                }

                NewLogbookPurchaseOdometerField.ErrorText = errorMessage;

                if (NewLogbookPurchaseOdometerField.ErrorText == string.Empty)
                {
                    NewLogbookPurchaseOdometerField.IsValid = true;
                }
                else
                {
                    NewLogbookPurchaseOdometerField.IsValid = false;
                }

                return NewLogbookPurchaseOdometerField.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Mirrors the new start-date check, but with the existing-logbook rule; it applies the
        /// same bound from the latest closed logbook's finish date.
        /// </summary>
        private bool ValidateExistingLogbookStartDate()
        {
            try
            {

                ExistingLogbookStartDate.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateExistingLogbookStartDate(ExistingLogbookStartDate.Value);


                if (_latestClosedLogbook != null && errorMessage == string.Empty)
                {
                    errorMessage = MyDeductionsValidationManager.ValidateDatePriorLatestLogbookDate(ExistingLogbookStartDate.Value,
                        _latestClosedLogbook.LogbookFinishDate.GetValueOrDefault());
                }

                ExistingLogbookStartDate.ErrorText = errorMessage;

                if (ExistingLogbookStartDate.ErrorText == string.Empty)
                {
                    ExistingLogbookStartDate.IsValid = true;
                }
                else
                {
                    ExistingLogbookStartDate.IsValid = false;
                }

                return ExistingLogbookStartDate.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Each percentage validator passes its own value first and the other two after it, so
        /// ValidateLogbookPercentage judges each field together with the rest. The three validators
        /// differ only in argument order.
        /// </summary>
        private bool ValidateSelfEducationPercentage()
        {
            try
            {

                SelfEducationPercentage.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateLogbookPercentage(SelfEducationPercentage.Value,
                                    WorkUsePercentage.Value,
                                    BusinessPercentage.Value);

                SelfEducationPercentage.ErrorText = errorMessage;

                if (SelfEducationPercentage.ErrorText == string.Empty)
                {
                    SelfEducationPercentage.IsValid = true;
                }
                else
                {
                    SelfEducationPercentage.IsValid = false;
                }

                return SelfEducationPercentage.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Passes its own value first, then self-education and business.
        /// </summary>
        private bool ValidateWorkUsePercentage()
        {
            try
            {

                WorkUsePercentage.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateLogbookPercentage(WorkUsePercentage.Value,
                                    SelfEducationPercentage.Value,
                                    BusinessPercentage.Value);

                WorkUsePercentage.ErrorText = errorMessage;

                if (WorkUsePercentage.ErrorText == string.Empty)
                {
                    WorkUsePercentage.IsValid = true;
                }
                else
                {
                    WorkUsePercentage.IsValid = false;
                }

                return WorkUsePercentage.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Passes its own value first, then self-education and work use.
        /// </summary>
        private bool ValidateBusinessPercentage()
        {
            try
            {

                BusinessPercentage.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateLogbookPercentage(BusinessPercentage.Value,
                                    SelfEducationPercentage.Value,
                                    WorkUsePercentage.Value);

                BusinessPercentage.ErrorText = errorMessage;

                if (BusinessPercentage.ErrorText == string.Empty)
                {
                    BusinessPercentage.IsValid = true;
                }
                else
                {
                    BusinessPercentage.IsValid = false;
                }

                return BusinessPercentage.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        /// <summary>
        /// Takes both dates, so its result can change when only the start date moves.
        /// OnPropertyChanged re-runs it in that case when it already shows an error.
        /// </summary>
        private bool ValidateExistingLogbookEndDate()
        {
            try
            {

                ExistingLogbookEndDate.ErrorText = string.Empty;

                var errorMessage = MyDeductionsValidationManager.ValidateExistingLogbookEndDate(ExistingLogbookStartDate.Value, ExistingLogbookEndDate.Value);

                ExistingLogbookEndDate.ErrorText = errorMessage;

                if (ExistingLogbookEndDate.ErrorText == string.Empty)
                {
                    ExistingLogbookEndDate.IsValid = true;
                }
                else
                {
                    ExistingLogbookEndDate.IsValid = false;
                }

                return ExistingLogbookEndDate.IsValid;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return default;
            }
        }

        #endregion
    }
}
