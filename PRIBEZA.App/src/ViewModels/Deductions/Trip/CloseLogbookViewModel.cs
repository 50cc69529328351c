/*
 * Backs the screen that closes an open vehicle logbook by recording a finish date and a closing
 * odometer reading, or deletes the logbook. The constructor resolves the logbook, creates the two
 * validated fields, then loads the vehicle and the readings the close odometer may use. Later
 * edits to either field re-run validation, but only once IsNotFirstLoad is set. The Cancel, Delete
 * and Save commands all go through HandleCommand, which cancels, deletes after confirmation, or
 * validates and saves. A closing period that fails the 12-week check is offered for deletion
 * instead of being saved. Finished actions either call the list item's completion handler or
 * publish a saved message and pop the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class CloseLogbookViewModel : BaseViewModel<CloseLogbookViewModel>
    {
        /// <summary>
        /// Text describing the acceptable readings, passed to the odometer validator; it stays
        /// empty until InitialiseValidCloseReading runs.
        /// </summary>
        private string _closeLogbookValidReadingsMessage = "";

        protected VehicleLogbookListItemModel ListItemModel;

        /// <summary>
        /// Readings the close odometer is checked against; they depend on the close date, so they
        /// are rebuilt whenever the date changes.
        /// </summary>
        private List<TripOdometerReadingModel> _closeLogbookValidReadings;
        private ValidatableObject<CloseLogbookViewModel, string> _closeOdometerReading;
        private ValidatableObject<CloseLogbookViewModel, DateTime> _closeLogbookDate;

        public VehicleLogbookModel DataModel { get; }

        //constructor
        public CloseLogbookViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors, VehicleLogbookListItemModel modelData)
            : base(analyticsContext, announceAccessibilityErrors)
        {
            // Kept for the completion handler used in InvokeDataChangedOrPopCurrentScreen.
            ListItemModel = modelData;

            // The logbook comes from the model carried by the list item first, then a lookup by
            // LogbookID, and finally a blank model.
            if (modelData.LogbookModel != null)
            {
                DataModel = modelData.LogbookModel;
            }
            else if (ListItemModel.LogbookID != null)
            {
                DataModel = VehicleLogbookManager.Instance.GetVehicleLogbook(modelData.LogbookID.Value);
            }
            else
            {
                DataModel = new VehicleLogbookModel();
            }


            // Must run before Initialise, because InitialiseValidCloseReading reads
            // CloseLogbookDate.Value.
            InitialiseValidatableObjects();
            Initialise();
        }

        private void InitialiseValidatableObjects()
        {
            // Defaults to today's date with the time stripped; HasUpdated compares against the
            // same value to detect a change.
            _closeLogbookDate =
                new ValidatableObject<CloseLogbookViewModel, DateTime>(this, "CloseLogbookDate",
                    PRIBEZA.App.Utilities.DateUtilities.DateTime.Now.Date);
            _closeOdometerReading =
                new ValidatableObject<CloseLogbookViewModel, string>(this, "CloseOdometerReading");
        }

        /// <summary>
        /// Reacts to value changes of the two validated fields; exceptions are logged and not
        /// rethrown.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnPropertyChanged(sender, e);

                switch (e.PropertyName)
                {
                    case "CloseLogbookDate.Value":
                        // While IsNotFirstLoad is false, changes raise no validation, so initial
                        // values show no errors.
                        if (IsNotFirstLoad)
                        {
                            // Recomputes the allowed readings for the new date first. The odometer
                            // is revalidated only if the date is valid, so a bad date leaves the
                            // odometer error from the previous check in place.
                            InitialiseValidCloseReading();
                            if (ValidateCloseLogbookDate())
                            { 
                                ValidateCloseOdometerReading();
                            }
                        }
                        break;
                    case "CloseOdometerReading.Value":
                        if (IsNotFirstLoad)
                        {
                            ValidateCloseOdometerReading();
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Each read of a command property creates a new Command instance.
        /// </summary>
        public ICommand CancelCommand => new Xamarin.Forms.Command(async () => await HandleCommand(CommandType.Cancel));

       
        public ICommand DeleteCommand => new Xamarin.Forms.Command(async () => await HandleCommand(CommandType.Delete));

        public ICommand SaveCommand => new Xamarin.Forms.Command(async () => await HandleCommand(CommandType.CloseLogbook));


        public string VehicleName { get; set; }

        public bool IsNotFirstLoad { get; set; }
        public VehicleModel SelectedVehicle { get; set; }

        

        

        #region Binding



        public ValidatableObject<CloseLogbookViewModel, string> CloseOdometerReading
        {
            get { return _closeOdometerReading; }
            set
            {
                _closeOdometerReading = value;
                TriggerPropertyChanged(nameof(CloseOdometerReading));
            }
        }
        /// <summary>
        /// The validator returns an empty string for a valid reading; IsValid and the return value
        /// both follow that result.
        /// </summary>
        private bool ValidateCloseOdometerReading()
        {
            CloseOdometerReading.ErrorText = string.Empty;
            
            var error = MyDeductionsValidationManager.ValidateOdometerReading(CloseOdometerReading.Value,
                        _closeLogbookValidReadings, _closeLogbookValidReadingsMessage);
            CloseOdometerReading.ErrorText = error;

            if (CloseOdometerReading.ErrorText == string.Empty)
            {
                CloseOdometerReading.IsValid = true;
                return true;
            }

            CloseOdometerReading.IsValid = false;
            return false;
        }

        public ValidatableObject<CloseLogbookViewModel, DateTime> CloseLogbookDate
        {
            get { return _closeLogbookDate; }
            set
            {
                // Raises a change only when a different instance is assigned.
                if (_closeLogbookDate != value)
                {
                    _closeLogbookDate = value;
                    TriggerPropertyChanged(nameof(CloseLogbookDate));
                }
            }
        }
        /// <summary>
        /// Three checks run in order: future date, then against the logbook start, then within one
        /// year. The first non-empty error wins and the later checks are skipped. A null start date
        /// becomes DateTime.MinValue through GetValueOrDefault.
        /// </summary>
        private bool ValidateCloseLogbookDate()
        {
            CloseLogbookDate.ErrorText = string.Empty;
            var error = MyDeductionsValidationManager.ValidateFutureDate(CloseLogbookDate.Value);
            if (error == string.Empty)
                error = MyDeductionsValidationManager.ValidateCloseLogbookDate(DataModel.LogbookStartDate.GetValueOrDefault(),
                    CloseLogbookDate.Value);
            if (error == string.Empty)
                error = MyDeductionsValidationManager.ValidateWithinOneYear(DataModel.LogbookStartDate.GetValueOrDefault(),
                    CloseLogbookDate.Value, true);
            CloseLogbookDate.ErrorText = error;

            if (CloseLogbookDate.ErrorText == string.Empty)
            {
                CloseLogbookDate.IsValid = true;
                return true;
            }

            CloseLogbookDate.IsValid = false;
            return false;
        }

        #endregion Binding


        public void Initialise()
        {
            // A blank DataModel has a null VehicleID, which becomes 0 here. The registration is
            // used as the display name.
            SelectedVehicle = VehicleManager.Instance.GetVehicle(DataModel.VehicleID.GetValueOrDefault());
            VehicleName = SelectedVehicle.VehicleRegistration;
            InitialiseValidCloseReading();
        }


        /// <summary>
        /// Both validators run, with no short-circuit, so both fields get their error text in one
        /// pass.
        /// </summary>
        private bool ValidateCloseLogbook()
        {
            var isValidCloseLogbookDate = ValidateCloseLogbookDate();
            var isCloseOdometerReading = ValidateCloseOdometerReading();
            return isValidCloseLogbookDate && isCloseOdometerReading;
        }

        private void InitialiseValidCloseReading()
        {
            var readings = MyDeductionsValidationManager.GetOdometerReadings(SelectedVehicle.PK, CloseLogbookDate.Value, TripOdometerReadingModel.FieldType.TripField);
            var isSystemReading = true;

            // Drops readings that end below this logbook's start odometer. For example, with a
            // start of 10000, a reading ending at 9500 is removed. A null start becomes 0.
            readings = readings.Where(x => x.EndReading >= DataModel.StartOdometer.GetValueOrDefault()).ToList();
            _closeLogbookValidReadings = MyDeductionsValidationManager.GetNewAvailableReadings(readings, CloseLogbookDate.Value, true);
            _closeLogbookValidReadingsMessage = MyDeductionsValidationManager.GetReadingsMessageDetails(_closeLogbookValidReadings, ref isSystemReading, true);
        }


        /// <summary>
        /// Reports a change if any non-blank odometer text was entered or the date differs from
        /// today; it only decides whether the cancel analytics event is sent.
        /// </summary>
        public bool HasUpdated()
        {
            if (!string.IsNullOrWhiteSpace(CloseOdometerReading.Value))
            { return true; }
            if (CloseLogbookDate.Value != PRIBEZA.App.Utilities.DateUtilities.DateTime.Now.Date)
            { return true; }
            return false;
        }

        /// <summary>
        /// Returns true even when popping the page fails, because the failure is logged.
        /// </summary>
        public async Task<bool> HandleLeaveRecord()
        {
            try
            {
                if (HasUpdated())
                {
                    AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.LogbookCancel);
                }
                await AppNavigation.PopCurrentPage();
            }
            catch (Exception exc)
            {
                Logging.LogError(exc);
            }
            return true;
        }

        /// <summary>
        /// Same path as SaveCommand.
        /// </summary>
        public async Task CloseLogbook()
        {
            await HandleCommand(CommandType.CloseLogbook);
        }

        private async Task HandleCommand(CommandType command)
        {
            try {

                // Fetches the stored logbook by DataModel.PK. Any save or delete acts on this
                // instance.
                var closeLogbook = VehicleLogbookManager.Instance.GetVehicleLogbook(DataModel.PK);

                if (command == CommandType.Cancel) 
                { 
                    await HandleLeaveRecord();
                }
                else if (command == CommandType.Delete)
                {
                    // Deletion happens only if the user confirms the dialog.
                    if (await Dialog.ShowMessageDialog(MessageResources.MSG0149.GetMessage(),true))
                    {
                        DeleteLogbook(closeLogbook);

                        AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.LogbookDelete);
                        await NotificationManager.ScheduleBackupNotification();
                        InvokeDataChangedOrPopCurrentScreen();
                    }
                }
                else if (ValidateCloseLogbook())
                {
                    // Reached only after ValidateCloseLogbook has passed for both fields.
                    closeLogbook.EndOdometer = Convert.ToDecimal(CloseOdometerReading.Value);
                    closeLogbook.LogbookFinishDate = CloseLogbookDate.Value;

                    // A non-empty result means the period fails the 12-week rule. The user is
                    // offered deletion, and the method returns either way without saving the new
                    // finish values.
                    if (MyDeductionsValidationManager.ValidateMoreThan12Weeks(closeLogbook.LogbookStartDate.GetValueOrDefault(), CloseLogbookDate.Value) != string.Empty)
                    {
                        if (await Dialog.ShowMessageDialog(MessageResources.MSG0153.GetMessage(),true))
                        {
                            DeleteLogbook(closeLogbook);

                            AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.LogbookClose, new Dictionary<ParameterName, object> {{ ParameterName.Type, "Logbook Under 12 Weeks" }});
                            await NotificationManager.ScheduleBackupNotification();
                            InvokeDataChangedOrPopCurrentScreen();
                        }
                        return;
                    }
                    else
                    {
                        // Order matters: save the finish date and odometer, then detach trips
                        // beyond the finish date and end odometer, then mark the latest remaining
                        // trip as Last. The closed-logbook figures are calculated last.
                        VehicleLogbookManager.Instance.SaveVehicleLogbook(closeLogbook);
                        TripManager.Instance.RemoveLogbookForTripsOutsideLogbookPeriod(closeLogbook.LogbookFinishDate.GetValueOrDefault(), closeLogbook.PK, closeLogbook.EndOdometer.GetValueOrDefault(), SelectedVehicle.PK);


                        var lastTrip = TripManager.Instance.GetLastestTripByLogbookId(closeLogbook.PK);

                        if (lastTrip != null)
                        {
                            lastTrip.TripOrderPosition = TripModel.TripOrderPositionType.Last;
                            TripManager.Instance.SaveTrip(lastTrip);
                        }


                        var closedLogbook = VehicleLogbookManager.Instance.CalculateAndUpdateClosedLogbook(closeLogbook.PK);

                        AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.LogbookClose, new Dictionary<ParameterName, object> {{ ParameterName.Type, "Logbook 12 Weeks And Over" }});
                        await NotificationManager.ScheduleBackupNotification();

                        // Shows the message only when the business percentage is above 0 together
                        // with work-use or self-education above 0. If closedLogbook is null, each
                        // lifted comparison is false and no dialog appears.
                        if ((closedLogbook?.WorkUsePercentage > 0 || closedLogbook?.SelfEducationPercentage > 0) && closedLogbook?.BusinessPercentage > 0)
                        {
                            await Dialog.ShowMessageDialog(MessageResources.MSG0090.GetMessage(),true);
                        }

                        InvokeDataChangedOrPopCurrentScreen();
                        closedLogbook = null;
                    }
                }
                else
                {
                    // Field error texts were already set by ValidateCloseLogbook; this only
                    // announces the failure for accessibility.
                    await AnnounceAccessibilityErrors("Unable to save, error is detected.");
                }
                closeLogbook = null;
            }
            catch (Exception e)
            {
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// SaveCommand and CloseLogbook map to CloseLogbook.
        /// </summary>
        public enum CommandType
        {
            CloseLogbook,
            Delete,
            Cancel,
        }

        private void InvokeDataChangedOrPopCurrentScreen()
        {
            try
            {
                // A completion handler on the list item takes priority. Without one, a
                // LogbookSavedMessage is published and the page popped.
                if (ListItemModel.DataChangedCompletionHandler != null)
                {
                    ListItemModel.DataChangedCompletionHandler();
                }
                else
                {
                    Messenger.PublishAsync(new LogbookSavedMessage(this));
                    AppNavigation.PopCurrentPage();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes the logbook and detaches it from its trips
        /// </summary>
        private void DeleteLogbook(VehicleLogbookModel closeLogbook)
        {
            try
            {
                VehicleLogbookManager.Instance.DeleteLogbook(closeLogbook);

                // Trips are detached after the logbook itself is deleted.
                TripManager.Instance.RemoveLogbookFromTrips(closeLogbook);
                // When the vehicle has no closed logbooks left, its purchase odometer is cleared
                // and all its financial-year odometer readings are deleted.
                if (VehicleLogbookManager.Instance.CountClosedLogbooksByVehicle(SelectedVehicle.PK) == 0)
                {
                    SelectedVehicle.VehiclePurchaseOdometer = null;
                    VehicleManager.Instance.SaveVehicle(SelectedVehicle);

                    // delete all reading
                    FinancialYearOdometerReadingManager.Instance.DeleteAllFinancialReadingForVehicle(SelectedVehicle.PK);

                }
            }
            catch (Exception exc)
            {
                Logging.LogError(exc);
            }
        }
    }
}
