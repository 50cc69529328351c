/*
 * Lists event kinds, each tagged with a Description string. That string is the member name split
 * into words, lower-cased and joined with underscores, so DoNotShowAgain carries
 * "do_not_show_again" and GPSTripAdd carries "gps_trip_add". Integer values follow declaration
 * order, from AppStartUp at 0 to VehicleUpdate at 62. Inserting a member shifts every later value
 * by one, while the Descriptions stay the same.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Utilities
{
    public enum EventName
    {
        [Description("app_start_up")]
        AppStartUp,

        /// <summary>
        /// Attachments have only add and remove, unlike the record types below.
        /// </summary>
        [Description("attachment_add")]
        AttachmentAdd,

        [Description("attachment_remove")]
        AttachmentRemove,

        /// <summary>
        /// Backup events are create, delete and restore rather than add and update.
        /// </summary>
        [Description("backup_create")]
        BackupCreate,

        [Description("backup_delete")]
        BackupDelete,

        [Description("backup_restore")]
        BackupRestore,

        [Description("background_select")]
        BackgroundSelect,

        [Description("calculate")]
        Calculate,

        [Description("change_filter")]
        ChangeFilter,

        [Description("cloud_connect")]
        CloudConnect,

        [Description("cloud_disconnect")]
        CloudDisconnect,

        [Description("compare")]
        Compare,

        [Description("disable")]
        Disable,

        [Description("do_not_show_again")]
        DoNotShowAgain,

        [Description("enable")]
        Enable,

        /// <summary>
        /// Expense, GPS trip, income, odometer trip and vehicle events each use the same four
        /// verbs: add, cancel, delete and update.
        /// </summary>
        [Description("expense_add")]
        ExpenseAdd,

        [Description("expense_cancel")]
        ExpenseCancel,

        [Description("expense_delete")]
        ExpenseDelete,

        [Description("expense_update")]
        ExpenseUpdate,

        [Description("further_help_view")]
        FurtherHelpView,

        /// <summary>
        /// Tracking is separate from trips: it has start, stop and cancel, with no add or delete.
        /// </summary>
        [Description("gps_tracking_cancel")]
        GPSTrackingCancel,

        [Description("gps_tracking_start")]
        GPSTrackingStart,

        [Description("gps_tracking_stop")]
        GPSTrackingStop,

        /// <summary>
        /// GPSTripAdd is value 23; adding a member above it would make it 24.
        /// </summary>
        [Description("gps_trip_add")]
        GPSTripAdd,

        [Description("gps_trip_cancel")]
        GPSTripCancel,

        [Description("gps_trip_delete")]
        GPSTripDelete,

        [Description("gps_trip_update")]
        GPSTripUpdate,

        [Description("income_add")]
        IncomeAdd,

        [Description("income_cancel")]
        IncomeCancel,

        [Description("income_delete")]
        IncomeDelete,

        [Description("income_update")]
        IncomeUpdate,

        /// <summary>
        /// Logbook events add start and close to the usual four verbs, giving six members.
        /// </summary>
        [Description("logbook_add")]
        LogbookAdd,

        [Description("logbook_cancel")]
        LogbookCancel,

        [Description("logbook_close")]
        LogbookClose,

        [Description("logbook_delete")]
        LogbookDelete,

        [Description("logbook_start")]
        LogbookStart,

        [Description("logbook_update")]
        LogbookUpdate,

        [Description("navigate_external")]
        NavigateExternal,

        /// <summary>
        /// Notification events cover cancel, schedule and select.
        /// </summary>
        [Description("notification_cancel")]
        NotificationCancel,

        [Description("notification_schedule")]
        NotificationSchedule,

        [Description("notification_select")]
        NotificationSelect,

        [Description("odometer_trip_add")]
        OdometerTripAdd,

        [Description("odometer_trip_cancel")]
        OdometerTripCancel,

        [Description("odometer_trip_delete")]
        OdometerTripDelete,

        [Description("odometer_trip_update")]
        OdometerTripUpdate,

        [Description("personalisation_update")]
        PersonalisationUpdate,

        /// <summary>
        /// Point-to-point trips have six events, adding favourite and unfavourite to the usual
        /// four.
        /// </summary>
        [Description("point_to_point_trip_add")]
        PointToPointTripAdd,

        [Description("point_to_point_trip_cancel")]
        PointToPointTripCancel,

        [Description("point_to_point_trip_delete")]
        PointToPointTripDelete,

        [Description("point_to_point_trip_favourite")]
        PointToPointTripFavourite,

        [Description("point_to_point_trip_unfavourite")]
        PointToPointTripUnfavourite,

        [Description("point_to_point_trip_update")]
        PointToPointTripUpdate,

        /// <summary>
        /// Print, Refresh, Search, Share and Upload are bare verbs with no subject prefix.
        /// </summary>
        [Description("print")]
        Print,

        [Description("refresh")]
        Refresh,

        /// <summary>
        /// Screen load and screen view are separate events, values 54 and 55.
        /// </summary>
        [Description("screen_load")]
        ScreenLoad,

        [Description("screen_view")]
        ScreenView,

        [Description("search")]
        Search,

        [Description("share")]
        Share,

        [Description("upload")]
        Upload,

        /// <summary>
        /// Vehicle events close the enum, so members appended after VehicleUpdate leave all
        /// existing values unchanged.
        /// </summary>
        [Description("vehicle_add")]
        VehicleAdd,

        [Description("vehicle_cancel")]
        VehicleCancel,

        [Description("vehicle_delete")]
        VehicleDelete,

        [Description("vehicle_update")]
        VehicleUpdate
    }
}
