/*
 * Backs a trip editing screen, generic over the concrete view model type. Construction reads which
 * client types are active and, for a new trip (empty PK), picks a default trip type. Toggling
 * IsBusinessTrip sets TripType, and each change of TripType re-evaluates the Claim Travel toggle
 * and, after first load, revalidates the date. Changes to Date.Value arrive through
 * OnPropertyChanged and run the same date validation and toggle refresh. Before a save, callers
 * can await DisplayWarningMessagesOnSave, which shows the cents-per-km threshold warning at most
 * once per vehicle and financial year.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Configuration;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class BaseTripViewModel<T> : BaseViewModel<T> where T : BaseViewModel<T>
    {
        #region //// VARIABLES /////////////////////////////////////////////////////

        private bool _isEmployee;
        private bool _isSoleTrader;
        private bool _ReadOnlyMode;
        private bool _isPrivateTrip;
        private bool _isBusinessTrip;
        private bool _showTravelClaim;
        /// <summary>
        /// Starts as true so a trip counts as claimed until the user turns the Claim Travel toggle
        /// off; every trip type change sets it back to true.
        /// </summary>
        private bool _travelClaim = true;
        private string _tripType;
        private ValidatableObject<T, DateTime> _date;

        #endregion



        #region //// CONSTRUCTORS & DESTRUCTORS ////////////////////////////////////

        public BaseTripViewModel(
            Func<AnalyticsContext> analyticsContext,
            Func<string, Task> announceAccessibilityErrors,
            TripModel dataModel
        ) : base(analyticsContext, announceAccessibilityErrors)
        {
            // Initialise is virtual and runs here, before any derived constructor body. Exceptions
            // are logged rather than rethrown, so construction still completes.
            try
            {
                DataModel = dataModel;
                Initialise();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Only the IsActive flags are kept; the IsEmployee setter also raises CanSelectTripType.
        /// </summary>
        private void InitialiseClientTypes()
        {
            var employee = ClientTypeManager.Instance.GetClientType(ClientType.Employee);
            IsEmployee = employee.IsActive;

            var soleTrader = ClientTypeManager.Instance.GetClientType(ClientType.SoleTrader);
            IsSoleTrader = soleTrader.IsActive;
        }

        protected virtual void Initialise()
        {
            InitialiseClientTypes();

            // An empty PK marks a trip that has not been saved, so only new trips get a default
            // type and a claimable flag.
            if (DataModel.PK == Guid.Empty)
            {
                DataModel.TripType = GetDefaultTripType();
                DataModel.CanClaimFlag = true;
            }
            // Writing the backing field directly skips the TripType setter's side effects. The
            // IsBusinessTrip assignment below then resolves to this same description in each case:
            // SoleTrader stays SoleTrader, a new non-business trip falls back to Work, which is
            // also the default, and any other saved type is restored. As a result the setter's
            // equality guard stops the travel-claim reset and date revalidation during
            // initialisation.
            _tripType = DataModel.TripType.GetDescription();

            IsBusinessTrip = DataModel.TripType == TripModel.TripUseType.SoleTrader;
        }

        protected override void OnPropertyChanged(
            object sender,
            PropertyChangedEventArgs e
        )
        {
            try
            {
                base.OnPropertyChanged(sender, e);
                // Only "Date.Value" is handled. The travel claim is reset to true only when the
                // toggle's visibility actually flips, but the message notification is always
                // raised because it depends on the date.
                switch (e.PropertyName)
                {
                    case "Date.Value":
                        OnDateChanged(Date.Value);
                        if (ShowTravelClaim != CanRecordNonDeductibleTrips)
                        {
                            ShowTravelClaim = CanRecordNonDeductibleTrips;
                            TravelClaim = true;
                        }
                        TriggerPropertyChanged("DisplayNonDeductibleTripMessage");
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        #endregion



        #region //// PROPERTIES ////////////////////////////////////////////////////

        public TripModel DataModel { get; set; }

        #region Client Manager Properties

        protected bool IsEmployee
        {
            get { return _isEmployee; }
            set
            {
                _isEmployee = value;

                TriggerPropertyChanged("CanSelectTripType");
            }
        }

        protected bool IsSoleTrader
        {
            get { return _isSoleTrader; }
            set
            {
                _isSoleTrader = value;
            }
        }

        #endregion

        #region ViewModel Logic Properties

        public virtual string TripTypeNameText
        {
            get
            {
                // A fixed label; derived view models can override it.
                return "PURPOSE OF TRIP";
            }
        }

        public virtual string BusinessTripToggleText
        {
            get
            {
                // Both text properties fall back to a default business name when the sole trader
                // client type has no usable name, and return an empty string when the trip is
                // neither business nor made by a sole trader.
                if (IsBusinessTrip || IsSoleTrader)
                {
                    var soleTraderClientType = ClientTypeManager.Instance.GetClientType(ClientType.SoleTrader);
                    var soleTraderName = soleTraderClientType?.Name;
                    if (string.IsNullOrWhiteSpace(soleTraderName))
                    {
                        soleTraderName = AppText.DefaultBusinessName;
                    }

                    return soleTraderName;
                }

                return "";
            }
        }
        public virtual string BusinessTripNameText
        {
            get
            {
                if (IsBusinessTrip || IsSoleTrader)
                {
                    var soleTraderClientType = ClientTypeManager.Instance.GetClientType(ClientType.SoleTrader);
                    var soleTraderName = soleTraderClientType?.Name;
                    if (string.IsNullOrWhiteSpace(soleTraderName))
                    {
                        soleTraderName = "my business";
                    }

                    return $"This trip is for <b>{soleTraderName}</b>.";
                }

                return "";
            }
        }

        // Returns true if the trip is shown in read-only mode.
        public bool ReadOnlyMode
        {
            get { return _ReadOnlyMode; }
            protected set
            {
                _ReadOnlyMode = value;

                TriggerPropertyChanged("ReadOnlyMode");
                TriggerPropertyChanged("CanSelectTripType");
            }
        }

        // Returns true if the trip is a private trip.
        public bool IsPrivateTrip
        {
            // Read-only mode hides the private flag whatever was stored. The flag itself is set as
            // a side effect of enumerating TripTypes.
            get { return !ReadOnlyMode && _isPrivateTrip; }
            set
            {
                _isPrivateTrip = value;

                TriggerPropertyChanged("IsPrivateTrip");
            }
        }

        // Returns true if the trip is a sole trader trip.
        public bool IsBusinessTrip
        {
            get { return _isBusinessTrip; }
            set
            {
                _isBusinessTrip = value;
                // If business is turned off on a new trip, or on one saved as SoleTrader, the type
                // becomes Work. Otherwise the saved type, such as Private or SelfEducation, is
                // restored. Each path goes through the TripType setter and its side effects.
                if (_isBusinessTrip)
                {
                    TripType = TripModel.TripUseType.SoleTrader.GetDescription();
                }
                else if (DataModel.PK == Guid.Empty || DataModel.TripType == TripModel.TripUseType.SoleTrader)
                {
                    TripType = TripModel.TripUseType.Work.GetDescription();
                }
                else
                {
                    TripType = DataModel.TripType.GetDescription();
                }

                TriggerPropertyChanged("IsBusinessTrip");
                TriggerPropertyChanged("IsBusinessTripTextVisible");
            }
        }

        public bool IsBusinessToggleVisible
        {
            get
            {
                // For saved trips the toggle also appears when the saved type doesn't match a
                // single active role. For example, a sole trader viewing a saved Work trip sees it
                // so the trip can be moved to the business, and an employee viewing a saved
                // SoleTrader trip sees it too. Otherwise it appears only when the user is both
                // sole trader and employee.
                var pkNotEmpty = DataModel.PK != Guid.Empty;
                if (pkNotEmpty)
                {
                    if (IsSoleTrader && DataModel.TripType != TripModel.TripUseType.SoleTrader)
                    {
                        return true;
                    }

                    if (IsEmployee && DataModel.TripType == TripModel.TripUseType.SoleTrader)
                    {
                        return true;
                    }
                }
                return IsSoleTrader && IsEmployee;
            }
        }

        public bool IsBusinessTripTextVisible
        {
            get
            {
                // The static business text is an alternative to the toggle, so it is never shown
                // while the toggle is visible.
                if (IsBusinessToggleVisible)
                {
                    return false;
                }

                if (IsSoleTrader)
                {
                    if (IsEmployee)
                    {
                        return IsBusinessTrip;
                    }
                    else if (DataModel.PK != Guid.Empty && DataModel.TripType != TripModel.TripUseType.SoleTrader)
                    {
                        return false;
                    }
                    return true;
                }

                return IsBusinessTrip;
            }
        }

        // Returns true if the trip is being claimed for travel.
        public bool TravelClaim
        {
            get { return _travelClaim; }
            set
            {
                // The guard keeps both notifications from firing when the value is unchanged.
                if (_travelClaim != value)
                {
                    _travelClaim = value;

                    TriggerPropertyChanged("TravelClaim");
                    TriggerPropertyChanged("DisplayNonDeductibleTripMessage");
                }
            }
        }

        // Returns true if the Claim Travel toggle switch should show.
        public bool ShowTravelClaim
        {
            get { return _showTravelClaim; }
            set
            {
                if (_showTravelClaim != value)
                {
                    _showTravelClaim = value;

                    TriggerPropertyChanged("ShowTravelClaim");
                    TriggerPropertyChanged("DisplayNonDeductibleTripMessage");
                }
            }
        }

        #endregion

        #region DataModel Properties

        // Returns the Trip Type.
        public string TripType
        {
            get { return _tripType; }
            set
            {
                // Each actual change shows or hides the Claim Travel toggle for the new type and
                // resets the claim to true. The date is revalidated because SoleTrader trips have
                // their own earliest-date rule.
                if (_tripType != value)
                {
                    _tripType = value;

                    TriggerPropertyChanged("TripType");

                    ShowTravelClaim = CanRecordNonDeductibleTrips;
                    TravelClaim = true;

                    // Revalidate the date for the new trip type.
                    if (!IsFirstLoad)
                    {
                        ValidateTripDate();
                    }
                }
            }
        }

        public bool CanRecordNonDeductibleTrips
        {
            get
            {
                // True only for SelfEducation trips dated before the start of FY2023. For example,
                // a self-education trip on or after that start date returns false, which hides the
                // toggle.
                if (TripType != TripModel.TripUseType.SelfEducation.GetDescription())
                {
                    return false;
                }

                if (Date.Value >= DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2023))
                {
                    return false;
                }

                return true;
            }
        }

        public bool DisplayNonDeductibleTripMessage
        {
            get
            {
                // The message shows for a self-education trip dated on or after the FY2023 start
                // with the claim off. That combination arises only if TravelClaim was turned off
                // while the toggle was available and the date then moved past the start without
                // the toggle's visibility flipping back.
                return TripType == TripModel.TripUseType.SelfEducation.GetDescription()
                       && Date.Value >= DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2023)
                       && !TravelClaim;
            }
        }

        #endregion



        public bool CanSelectTripType
        {
            // Listeners are notified through the IsEmployee and ReadOnlyMode setters, since this
            // value has no setter of its own.
            get { return !ReadOnlyMode && IsEmployee; }
        }

        // Returns a list of all the trip types to bind to a UI picker.
        public List<string> TripTypes
        {
            // ToList forces the iterator to run fully, so the IsPrivateTrip side effect in
            // GetTripTypes happens on every read of this property.
            get { return GetTripTypes().ToList(); }
        }

        public ValidatableObject<T, DateTime> Date
        {
            get { return _date; }
            set
            {
                // Only the reference is swapped and no change notification is raised, so any
                // binding refresh is left to the caller.
                if (!ReferenceEquals(_date, value))
                {
                    _date = value;
                }
            }
        }

        #endregion

        #region //// METHODS ///////////////////////////////////////////////////////

        /// <summary>
        /// Derived view models can add date-dependent work here; the base version only validates.
        /// </summary>
        protected virtual void OnDateChanged(DateTime date)
        {
            ValidateTripDate();
        }

        public virtual bool ValidateTripDate()
        {
            // For Sole Trader trips, the date selected must not be before sole trader record keeping started.
            Date.ErrorText = ValidateBusinessTripDate(Date.Value);
            // The business check runs first and returns early, so the future-date check runs only
            // when that passes. A valid date leaves ErrorText as the empty string set by
            // ValidateBusinessTripDate.
            if (!Date.ErrorText.IsNullOrEmpty())
            {
                Date.IsValid = false;
                return false;
            }

            // Make sure the date isn't in the future.
            if (Date.Value > DateUtilities.DateTime.Now)
            {
                Date.ErrorText = AppText.VAL0024;
                Date.IsValid = false;
                return false;
            }

            // The date is OK
            Date.IsValid = true;
            return true;
        }

        // Checks if the current trip description is different to the last saved one
        public bool HasUpdatedDescription(string oldDescription, string newDescription)
        {
            // Plain string inequality: case-sensitive, and two nulls count as unchanged.
            return oldDescription != newDescription;
        }

        protected string ValidateBusinessTripDate(DateTime date)
        {
            // Only SoleTrader trips have an earliest allowed year; every other type returns an
            // empty message.
            if (TripType != TripModel.TripUseType.SoleTrader.GetDescription())
            {
                return string.Empty;
            }

            var validationMessage = string.Empty;
            // The message is formatted with the record-keeping start year minus one. For example,
            // a start year of 2021 inserts 2020.
            if (date.FinancialYear() < DeductionYearsManager.SoleTraderRecordKeepingStartedFinancialYear)
            {
                validationMessage = AppText.VAL0002.FormatWith(
                    DeductionYearsManager.SoleTraderRecordKeepingStartedFinancialYear - 1
                );
            }

            return validationMessage;
        }

        protected async Task DisplayWarningMessagesOnSave()
        {
            await CheckIfOverCentsPerKmClaimableThreshold();
        }

        protected async Task CheckIfOverCentsPerKmClaimableThreshold()
        {
            try
            {
                // The financial year of the trip date is part of both the threshold check and the
                // display-once key.
                var year = Date.Value.FinancialYear();

                // Vehicle should only ever be involved
                // if this is not a vehicle logbook trip.
                if (DataModel.VehicleLogbookId.HasNonEmptyValue())
                {
                    // Logbook trips are not checked against the threshold and never show the
                    // warning.
                    return;
                }

                IEnumerable<Guid> vehicleTripIdsToIgnore = null;
                if (!DataModel.PK.IsNullOrDefault())
                {
                    // Excluding this trip's own PK keeps its previously saved distance from being
                    // counted alongside the distance passed below. New trips have nothing to
                    // exclude, so null is passed.
                    vehicleTripIdsToIgnore = new[] { DataModel.PK };
                }

                var vehicle = VehicleManager.Instance.GetVehicle(DataModel.VehicleId.Value);
                // A trip whose claim flag is off contributes 0 km, so only the vehicle's other
                // trips decide the result.
                var exceedsClaimableThreshold = VehicleManager.Instance.HasVehicleReachedClaimableCentsPerKmThreshold(
                    vehicle,
                    year,
                    DataModel.CanClaimFlag ? DataModel.TotalDistance : 0.0M,
                    vehicleTripIdsToIgnore
                );

                if (exceedsClaimableThreshold)
                {
                    var message = MessageExtensions.GetMessage(
                        MessageResources.MSG0004
                    );
                    // The key ties the warning to one vehicle in one financial year. For example,
                    // year 2024 and vehicle id G give "2024-G", so another vehicle or another year
                    // can still show it.
                    var messageHistoryDataKey = $"{year}-{DataModel.VehicleId}";
                    var messagesToDisplayOnce = Configuration.Settings.MessageDisplayHistory.Where(
                        m => m.MessageId == message.Id && m.UniqueDataId == messageHistoryDataKey
                    );

                    // The warning shows only when no history entry matches both the message id and
                    // the key. Once shown, it is recorded so later saves for the same vehicle and
                    // year stay silent.
                    var displayMessageOnce = !messagesToDisplayOnce.Any();
                    if (displayMessageOnce)
                    {
                        // Display our message
                        await Dialog.ShowMessageDialog(message);

                        // Add a history entry record for this vehicle id 
                        var messageHistoryItem = new MessageDisplayHistoryItem(message.Id, messageHistoryDataKey);
                        messageHistoryItem.Add();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so the awaiting save path carries on
                // without the warning.
                Logging.LogError(e);
            }
        }

        #endregion



        #region //// HELPER METHODS ////////////////////////////////////////////////

        #region Trip Type Helper Methods

        protected TripModel.TripUseType GetDefaultTripType()
        {
            // Their default use is to be a sole trader
            if (IsSoleTrader)
            {
                return TripModel.TripUseType.SoleTrader;
            }

            return TripModel.TripUseType.Work;
        }

        #endregion

        private IEnumerable<string> GetTripTypes()
        {
            // Enable work and self education reasons only if an employee
            if (IsEmployee || (DataModel.PK != Guid.Empty && DataModel.TripType != TripModel.TripUseType.SoleTrader))
            {
                yield return TripModel.TripUseType.Work.GetDescription();

                yield return TripModel.TripUseType.SelfEducation.GetDescription();
            }


            // If existing trip record is a private trip, they can keep it, but no other trip types can be assigned to it
            if (DataModel.TripType == TripModel.TripUseType.Private)
            {
                // Private is offered only when the saved trip is already Private. Setting
                // IsPrivateTrip here happens only when enumeration reaches this point.
                IsPrivateTrip = true;
                yield return TripModel.TripUseType.Private.GetDescription();
            }
        }

        public ClientType GetClientType(TripModel.TripUseType tripType)
        {
            // Private and any other type not matched below map to General; SoleTrader maps to
            // SoleTrader, and Work and SelfEducation map to Employee.
            var clientType = ClientType.General;

            if (tripType == TripModel.TripUseType.SoleTrader)
            {
                clientType = ClientType.SoleTrader;
            }
            // Self Education is selectable in both sole trader
            // and employee and they would record it as an employee trip
            else if (tripType == TripModel.TripUseType.SelfEducation
                     || tripType == TripModel.TripUseType.Work)
            {
                clientType = ClientType.Employee;
            }

            return clientType;
        }

        #endregion
    }
}
