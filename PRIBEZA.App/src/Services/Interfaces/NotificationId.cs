/*
 * Notification ids start at 1; Backup takes 2 implicitly.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public enum NotificationId
    {
        GPSTracking = 1,
        Backup
    }
}
