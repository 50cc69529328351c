/*
 * Notification channels start at 1, so the zero default names no channel.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Services.Interfaces
{
    public enum NotificationChannelType
    {
        [Description("GPS trip in progress")]
        GPSTripChannel = 1,

        [Description("Back up reminders and status")]
        BackupChannel
    }
}
