/*
 * Schedules, checks and cancels local notifications on Android by queuing one-time WorkManager
 * jobs that run NotificationWorker, and creates the channel groups and channels those
 * notifications are posted to. Every notification id maps to one WorkManager tag through GetTag,
 * so scheduling, the pending check and cancellation all reach the same jobs. The permission
 * methods report success without asking the platform. WorkManager errors are logged and swallowed,
 * so callers get a completed task or false rather than an exception.
 */
using PRIBEZA.App.Droid.Data;
using PRIBEZA.App.Droid.Workers;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Enum = System.Enum;
using AndroidX.Work;

namespace PRIBEZA.App.Droid.Services
{
    /// <summary>
    /// Implements a platform-specific local notification service.
    /// </summary>
    public class LocalNotificationService : ILocalNotificationService
    {
        #region Properties

        /// <summary>
        /// Read afresh on each access, so it follows whichever activity is current when the method
        /// runs.
        /// </summary>
        private Context Context => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Looked up on every access from the current activity's context; all scheduling, querying
        /// and cancelling go through it.
        /// </summary>
        private WorkManager WorkManager => WorkManager.GetInstance(Context);

        /// <summary>
        /// A new list is built on each access. SetupNotificationChannels turns each entry into a
        /// platform channel group and channels whose ids are the enum values as decimal text, the
        /// same form ScheduleNotification writes into NOTIFICATION_CHANNEL_ID.
        /// </summary>
        private List<NotificationGroup> NotificationGroups => new List<NotificationGroup>
        {
            new NotificationGroup
            {
                Group = NotificationGroupType.PRIBEZA,
                Channels = new List<Data.NotificationChannel>
                {
                    new Data.NotificationChannel { Channel = NotificationChannelType.BackupToCloudReminder, Priority = NotificationImportance.Default },
                    new Data.NotificationChannel { Channel = NotificationChannelType.WorkManager, Priority = NotificationImportance.Low }
                }
            }
        };

        #endregion

        #region Methods

        /// <summary>
        /// Synchronously returns the status of notification permission.
        /// </summary>
        /// <returns></returns>
        public Task<NotificationPermissionStatus> GetPermissionStatus()
        {
            // Reported as granted with no platform check, so nothing here ever asks the user.
            return Task.FromResult(NotificationPermissionStatus.Granted);
        }

        /// <summary>
        /// Requests permission for the <see cref="LocalNotificationService"/> to schedule notifications.
        /// </summary>
        /// <returns></returns>
        public Task<bool> RequestPermission()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Schedules notification through the platform-specific implementation of <see cref="ILocalNotificationService"/>.
        /// </summary>
        /// <param name="triggerTime">The time of day to trigger the notification.</param>
        /// <param name="notificationId">The notification Id.</param>
        public Task ScheduleNotification(NotificationId notificationId, DateTime triggerTime)
        {
            try
            {
                // Publish a notification.
                var tag = GetTag(notificationId);
                // Input data handed to NotificationWorker. Every request carries the id; title,
                // body, link and channel are added only for the backup reminder, so any other id
                // carries NOTIFICATION_ID alone.
                var builder = new AndroidX.Work.Data.Builder();

                builder.PutInt("NOTIFICATION_ID", (int)notificationId);

                if (notificationId == NotificationId.BackupToCloudReminder)
                {
                    var message = MessageResources.MSG0022.GetMessage();

                    builder.PutString("NOTIFICATION_TITLE", message.Title);
                    builder.PutString("NOTIFICATION_BODY", message.Description);
                    builder.PutString("NOTIFICATION_URI", "atogovau://mobileApp/myDeductions/Backup");
                    builder.PutString("NOTIFICATION_CHANNEL_ID", ((int)NotificationChannelType.BackupToCloudReminder).ToString());
                }

                // The delay is the trigger time minus the local time now, e.g. a trigger of 20:00
                // requested at 19:30 gives a 30 minute delay. Enqueue adds a new job even if one
                // with the same tag is pending, so the check and cancel methods then see all of
                // them.
                var request = OneTimeWorkRequest.Builder.From<NotificationWorker>()
                    .AddTag(tag)
                    .SetInputData(builder.Build())
                    .SetInitialDelay(triggerTime.Subtract(DateTime.Now))
                    .Build();

                WorkManager.Enqueue(request);
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            // Returned even when scheduling failed, since the exception is only logged.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Indicates whether a notification with the specified ID is scheduled.
        /// </summary>
        /// <param name="notificationId">The Id of the notification.</param>
        /// <returns></returns>
        public Task<bool> HasScheduledNotifications(NotificationId notificationId)
        {
            try
            {
                var tag = GetTag(notificationId);
                // Get() blocks the calling thread until WorkManager returns the jobs for the tag;
                // the result is cast to a Java list so it can be enumerated.
                var infos = WorkManager.GetWorkInfosByTag(tag).Get().JavaCast<JavaList<WorkInfo>>();

                foreach (WorkInfo info in infos)
                {
                    var state = info.GetState();
                    
                    // Enqueued, running and blocked jobs count as scheduled; succeeded, failed and
                    // cancelled jobs are finished and skipped.
                    if (!state.IsFinished)
                    {
                        return Task.FromResult(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            // Reached when no job has the tag, all of them have finished, or the query threw.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Cancels all notifications with the specified ID that are scheduled.
        /// </summary>
        /// <param name="notificationId">The Id of the notification.</param>
        public void CancelScheduledNotifications(NotificationId notificationId)
        {
            try
            {
                var tag = GetTag(notificationId);

                // Cancels every job with the tag, whether waiting or already running.
                WorkManager.CancelAllWorkByTag(tag);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Sets up the notification channel/s for the app.
        /// </summary>
        /// <param name="context"></param>
        public void SetupNotificationChannels(Context context)
        {
            // Channels and channel groups exist only from API level 26; on older versions this
            // method does nothing.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                foreach (var notificationGroup in NotificationGroups)
                {
                    var manager = NotificationManager.FromContext(context);
                    // Ids are the enum value as text, e.g. a member with value 3 gives the id "3";
                    // each channel below is assigned this same group id.
                    var groupId = ((int)notificationGroup.Group).ToString();
                    var groupName = notificationGroup.Group.GetDescription();
                    var channelGroup = new NotificationChannelGroup(groupId, groupName);

                    manager.CreateNotificationChannelGroup(channelGroup);

                    foreach (var notificationChannel in notificationGroup.Channels)
                    {
                        var channelId = ((int)notificationChannel.Channel).ToString();
                        var channelName = notificationChannel.Channel.GetDescription();
                        var channelNameJava = new Java.Lang.String(channelName);
                        var channel = new Android.App.NotificationChannel(channelId, channelNameJava, notificationChannel.Priority);

                        channel.Group = groupId;

                        manager.CreateNotificationChannel(channel);
                    }
                }
            }
        }

        /// <summary>
        /// Example: an id whose integer value is 5 gives the tag "NotificationWorker-5".
        /// </summary>
        private string GetTag(NotificationId notificationId)
        {
            var id = (int)notificationId;

            return $"{nameof(NotificationWorker)}-{id}";
        }

        #endregion
    }
}
