/*
 * Checks and requests notification permission, and schedules, checks and cancels local
 * notifications identified by a NotificationId.
 */
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface ILocalNotificationService
    {
        Task<NotificationPermissionStatus> GetPermissionStatus();

        Task<bool> RequestPermission();

        Task ScheduleNotification(NotificationId notificationId, DateTime triggerTime);

        Task<bool> HasScheduledNotifications(NotificationId notificationId);

        /// <summary>
        /// Cancelling returns void, while every other call in this interface returns a Task.
        /// </summary>
        void CancelScheduledNotifications(NotificationId notificationId);
    }
}
