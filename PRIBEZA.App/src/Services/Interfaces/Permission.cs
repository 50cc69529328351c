/*
 * Permissions the app checks and requests; LocalStorage is the zero default.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public enum Permission
    {
        LocalStorage,
        PreciseLocation,
        ApproximateLocation,
        Notification
    }
}
