using System;
using System.Threading.Tasks;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// Schedules the local notification that reminds the user to back up their records.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>
        /// Days after the last change to the records before the backup reminder shows.
        /// </summary>
        private const int BackupReminderDelayInDays = 7;

        private static ILocalNotificationService LocalNotification => ServiceContainer.Resolve<ILocalNotificationService>();

        /// <summary>
        /// Replaces any pending backup reminder with one due a week from now. Nothing is scheduled
        /// when notification permission is not granted. Errors are logged only.
        /// </summary>
        public static async Task ScheduleBackupNotification()
        {
            try
            {
                LocalNotification.CancelScheduledNotifications(NotificationId.Backup);

                if (await LocalNotification.GetPermissionStatus() != NotificationPermissionStatus.Granted
                    && !await LocalNotification.RequestPermission())
                {
                    return;
                }

                await LocalNotification.ScheduleNotification(NotificationId.Backup, DateUtilities.DateTime.Now.AddDays(BackupReminderDelayInDays));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Cancels any pending backup reminder, e.g. once the records have been backed up or
        /// restored. Errors are logged only.
        /// </summary>
        public static Task ClearScheduledBackupNotifications()
        {
            try
            {
                LocalNotification.CancelScheduledNotifications(NotificationId.Backup);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return Task.CompletedTask;
        }
    }
}
