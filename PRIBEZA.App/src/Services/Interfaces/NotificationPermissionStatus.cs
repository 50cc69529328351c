/*
 * Notification permission state; NotDetermined is zero, so it is the default.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public enum NotificationPermissionStatus
    {
        NotDetermined,
        Denied,
        Granted
    }
}
