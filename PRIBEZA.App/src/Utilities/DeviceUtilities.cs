using Xamarin.Essentials;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Answers platform and idiom questions from the registered device information service. With
    /// no service registered the platform and idiom read as unknown.
    /// </summary>
    public static class DeviceUtilities
    {
        private static DevicePlatform Platform => ServiceUtilities.DeviceInfo?.Platform ?? DevicePlatform.Unknown;

        private static DeviceIdiom Idiom => ServiceUtilities.DeviceInfo?.Idiom ?? DeviceIdiom.Unknown;

        /// <summary>
        /// True on iOS.
        /// </summary>
        public static bool IsIOS => Platform == DevicePlatform.iOS;

        /// <summary>
        /// True on Android.
        /// </summary>
        public static bool IsAndroid => Platform == DevicePlatform.Android;

        /// <summary>
        /// True when the platform is unknown, as in unit tests.
        /// </summary>
        public static bool IsUnknown => Platform == DevicePlatform.Unknown;

        /// <summary>
        /// True on a phone.
        /// </summary>
        public static bool IsPhone => Idiom == DeviceIdiom.Phone;

        /// <summary>
        /// True on a tablet.
        /// </summary>
        public static bool IsTablet => Idiom == DeviceIdiom.Tablet;

        /// <summary>
        /// Returns the iOS value on iOS and the Android value everywhere else.
        /// </summary>
        public static T OnPlatform<T>(T iOS, T Android)
        {
            return IsIOS ? iOS : Android;
        }
    }
}
