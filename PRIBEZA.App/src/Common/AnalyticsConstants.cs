/*
 * Holds fixed strings for analytics events, split into nested Category, Action and Label classes.
 * Every member is a const string, so each use compiles in the literal text, and changing a value
 * changes the emitted text at every use after a rebuild. Action values are single PascalCase
 * words, while Label values are mostly space-separated phrases. Some names occur in more than one
 * class with different text, so the class prefix matters when choosing a constant.
 */
using System;

namespace PRIBEZA.App.Common
{
    public static class AnalyticsConstants
    {
        /// <summary>
        /// StartApp is the only category, and its value matches its name.
        /// </summary>
        public static class Category
        {
            public const string StartApp = "StartApp";
        }

        /// <summary>
        /// Every Action value matches its constant name exactly, with no spaces.
        /// </summary>
        public static class Action
        {
            public const string HardwareButton = "HardwareButton";
            public const string HardwareEvent = "HardwareEvent";
            public const string SaveResult = "SaveResult";
            public const string LoadExternalURL = "LoadExternalURL";
            public const string LoadInappURL = "LoadInappURL";
            public const string LoadURIScheme = "LoadURIScheme";
            public const string LoadTelURL = "LoadTelURL";
            public const string SaveResultCount = "SaveResultCount";
            public const string DeleteReminder = "DeleteReminder";
            public const string Navigate = "Navigate";
            public const string SelectMapLabel = "SelectMapLabel";
            public const string ResultDisplayed = "ResultDisplayed";
            
            //My Deductions measurement events
            public const string ExpenseFullyClaimable = "ExpenseFullyClaimable";
            public const string ExpenseIncomplete = "ExpenseIncomplete";
            public const string ExpenseIncludesGst = "ExpenseIncludesGst";
            public const string TripDistance = "TripDistance";
            /// <summary>
            /// There is one personalisation action per kind of user: employee, general and sole
            /// trader. They match the three PersonalisationHelp labels below.
            /// </summary>
            public const string PersonalisationIsEmployee = "PersonalisationIsEmployee";
            public const string PersonalisationIsGeneral = "PersonalisationIsGeneral";
            public const string PersonalisationIsSoleTrader = "PersonalisationIsSoleTrader";
            public const string RegisteredForGst = "RegisteredForGst";
            public const string RegisteredForGstWholeYear = "RegisteredForGstWholeYear";
            public const string IncomeIncludesGst = "IncomeIncludesGst";
            public const string IncomeIncomplete = "IncomeIncomplete";
            /// <summary>
            /// Action.FileMigration is "FileMigration", while Label.FileMigration is "File
            /// Migration"; the two strings are not interchangeable.
            /// </summary>
            public const string FileMigration = "FileMigration";
        }

        /// <summary>
        /// Several Label values are worded differently from their constant names. The value, not
        /// the name, is the text that gets emitted.
        /// </summary>
        public static class Label
        {
            /// <summary>
            /// Starts with a space so it can follow an item name directly: appending it to "Tax"
            /// gives "Tax Row Item".
            /// </summary>
            public const string SuffixRowItem = " Row Item";
            public const string KeyDateRowItem = "Key Date Row Item";
            public const string Back = "Back";
            public const string Blank = "Blank";
            public const string LongPress = "LongPress";
            public const string Failure = "Failure";
            public const string Directions = "Directions";
            public const string MyLocation = "MyLocation";
            /// <summary>
            /// The logbook labels cover start, close, delete, adding an existing logbook and
            /// cancel. Cancelling before the 12-week mark has its own text, separate from
            /// CancelLogbook.
            /// </summary>
            public const string StartLogbook = "Start Logbook";
            public const string CloseLogbook = "Close Logbook";
            public const string DeleteLogbook = "Delete Logbook";
            public const string AddExistingLogbook = "Add Existing Logbook";
            public const string CancelLogbook = "Cancel Logbook";
            public const string CancelLogbookBefore12Weeeks = "Cancel Logbook Before 12 Weeeks";
            /// <summary>
            /// The GPS trip labels cover the signal event, then start, stop, update, cancel, delete
            /// and review. Update, stop and delete each have a separate sole-trader text.
            /// </summary>
            public const string GotGpsSignal = "Got GPS Signal";
            public const string StartTripGps = "Start Trip Gps";
            public const string StopTripGps = "Stop Trip Gps";
            public const string UpdateTripGps = "Update Trip Gps";
            public const string CancelTripGps = "Cancel Trip Gps";
            public const string DeleteTripGps = "Delete Trip Gps";
            public const string ReviewTripGps = "Review Trip Gps";
            public const string UpdateSoleTraderTripGps = "Update Sole Trader Trip Gps";
            public const string StopSoleTraderTripGps = "Stop Sole Trader Trip Gps";
            public const string DeleteSoleTraderTripGps = "Delete Sole Trader Trip Gps";
            /// <summary>
            /// The P2P labels add flags for manual trips, return trips and my-location start and
            /// finish to create, update, cancel, delete and review. IsFavouriteTrip has no P2P in
            /// its text.
            /// </summary>
            public const string CreateTripP2P = "Create Trip P2P";
            public const string UpdateTripP2P = "Update Trip P2P";
            public const string CancelTripP2P = "Cancel Trip P2P";
            public const string DeleteTripP2P = "Delete Trip P2P";
            public const string RecordReturnTripP2P = "Record Return Trip P2P";
            public const string IsManualTripP2P = "Is Manual Trip P2P";
            public const string IsFavouriteTrip = "Is Favourite Trip";
            public const string MyLocationStartP2P = "My Location Start P2P";
            public const string MyLocationFinishP2P = "My Location Finish P2P";
            public const string ReviewTripP2P = "Review Trip P2P";
            public const string CreateSoleTraderTripP2P = "Create Sole Trader Trip P2P";
            public const string UpdateSoleTraderTripP2P = "Update Sole Trader Trip P2P";
            public const string DeleteSoleTraderTripP2P = "Delete Sole Trader Trip P2P";
            /// <summary>
            /// The odometer labels repeat the P2P set of create, update, cancel, delete and review.
            /// Create, update and delete have sole-trader variants.
            /// </summary>
            public const string CreateTripOdometer = "Create Trip Odometer";
            public const string UpdateTripOdometer = "Update Trip Odometer";
            public const string CancelTripOdometer = "Cancel Trip Odometer";
            public const string DeleteTripOdometer = "Delete Trip Odometer";
            public const string ReviewTripOdometer = "Review Trip Odometer";
            public const string CreateSoleTraderTripOdometer = "Create Sole Trader Trip Odometer";
            public const string UpdateSoleTraderTripOdometer = "Update Sole Trader Trip Odometer";
            public const string DeleteSoleTraderTripOdometer = "Delete Sole Trader Trip Odometer";
            /// <summary>
            /// SaveVehicle is separate text from both CreateVehicle and UpdateVehicle.
            /// </summary>
            public const string SaveVehicle = "Save Vehicle";
            public const string CreateVehicle = "Create Vehicle";
            public const string UpdateVehicle = "Update Vehicle";
            public const string DeleteVehicle = "Delete Vehicle";
            public const string CreateExpense = "Create Expense";
            public const string AttachPhoto = "Attach Photo";
            public const string DeletePhoto = "Delete Photo";
            public const string SaveExpense = "Save Expense";
            public const string UpdateExpense = "Update Expense";
            public const string CancelExpense = "Cancel Expense";
            public const string DeleteExpense = "Delete Expense";
            public const string ExpensePercentage = "Expense Percentage";
            public const string CreateSoleTraderExpense = "Create Sole Trader Expense";
            public const string UpdateSoleTraderExpense = "Update Sole Trader Expense";
            public const string DeleteSoleTraderExpense = "Delete Sole Trader Expense";
            /// <summary>
            /// CreateIncome, UpdateIncome, CancelIncome and DeleteIncome all contain "Sole Trader"
            /// in their values, although their names do not. SaveIncome and the two income photo
            /// labels do not contain it.
            /// </summary>
            public const string SaveIncome = "Save Income";
            public const string AttachIncomePhoto = "Attach Income Photo";
            public const string DeleteIncomePhoto = "Delete Income Photo";
            public const string CreateIncome = "Create Sole Trader Income";
            public const string UpdateIncome = "Update Sole Trader Income";
            public const string CancelIncome = "Cancel Sole Trader Income";
            public const string DeleteIncome = "Delete Sole Trader Income";
            public const string SavePersonalisation = "Save Personalisation";
            /// <summary>
            /// Each help label joins a fixed prefix to the kind of user with " - ".
            /// </summary>
            public const string PersonalisationHelpEmployee = "Personalisation Inline Help - Employee";
            public const string PersonalisationHelpGeneral = "Personalisation Inline Help - General";
            public const string PersonalisationHelpSoleTrader = "Personalisation Inline Help - Sole Trader";
            /// <summary>
            /// ShareExpenseDataEmail has the value "Share Data Email", and ImportBackupFile below
            /// has "Import Expense Data".
            /// </summary>
            public const string ShareExpenseDataEmail = "Share Data Email";
            public const string BackupExpenseData = "Backup Expense Data";
            public const string ImportBackupFile = "Import Expense Data";
            public const string ImportBackupZIP = "Import from ZIP";
            public const string TotalExpensePhotos = "Total Expense Photos";
            public const string TotalIncomePhotos = "Total Income Photos";
            public const string ShareNoticeOfAssessmentEmail = "Share Notice of Assessment";
            public const string FileMigration = "File Migration";
            /// <summary>
            /// Start, suspend, resume and abandon each have their own label, next to the general
            /// FileMigration label above.
            /// </summary>
            public const string StartFileMigration = "Start File Migration";
            public const string SuspendFileMigration = "Suspend File Migration";
            public const string ResumeFileMigration = "Resume File Migration";
            public const string AbandonFileMigration = "Abandon File Migration";
        }
    }
}
