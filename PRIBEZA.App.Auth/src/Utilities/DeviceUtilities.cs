using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// The platform the app runs on, from the device info service.
    /// </summary>
    internal static class DeviceUtilities
    {
        internal static bool IsAndroid => ServiceUtilities.DeviceInfo.Platform == DevicePlatform.Android;

        internal static bool IsIOS => ServiceUtilities.DeviceInfo.Platform == DevicePlatform.iOS;

        internal static bool IsUnknown => ServiceUtilities.DeviceInfo.Platform == DevicePlatform.Unknown;

        /// <summary>
        /// The iOS value on iOS, else the Android value.
        /// </summary>
        internal static T OnPlatform<T>(T iOS, T android) => IsIOS ? iOS : android;
    }
}
