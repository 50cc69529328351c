// Stands in for PRIBEZA.App.Droid's LocalNotificationService (Android alarms and notifications): a
// scheduled notification is shown on the text screen when its time comes, while the app runs.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Local notifications.
    /// </summary>
    public class LocalNotificationService_Linux : ILocalNotificationService
    {
        private static readonly Dictionary<NotificationId, Timer> _scheduled = new Dictionary<NotificationId, Timer>();

        /// <summary>
        /// Permission is always Granted and RequestPermission always answers true without asking
        /// anyone, whereas Android 13 and later make the user allow an app to post notifications at
        /// runtime.
        /// </summary>
        public Task<NotificationPermissionStatus> GetPermissionStatus() => Task.FromResult(NotificationPermissionStatus.Granted);

        public Task<bool> RequestPermission() => Task.FromResult(true);

        public Task ScheduleNotification(NotificationId notificationId, DateTime triggerTime)
        {
            lock (_scheduled)
            {
                CancelScheduledNotifications(notificationId);
                var due = triggerTime - DateTime.Now;
                _scheduled[notificationId] = new Timer(_ =>
                {
                    lock (_scheduled)
                    {
                        _scheduled.Remove(notificationId);
                    }
                    LinuxDevice.Current?.Notice($"notification: {notificationId}");
                }, null, due > TimeSpan.Zero ? due : TimeSpan.Zero, Timeout.InfiniteTimeSpan);
            }
            return Task.CompletedTask;
        }

        public Task<bool> HasScheduledNotifications(NotificationId notificationId)
        {
            lock (_scheduled)
            {
                return Task.FromResult(_scheduled.ContainsKey(notificationId));
            }
        }

        public void CancelScheduledNotifications(NotificationId notificationId)
        {
            lock (_scheduled)
            {
                if (_scheduled.Remove(notificationId, out var timer))
                {
                    timer.Dispose();
                }
            }
        }
    }
}
