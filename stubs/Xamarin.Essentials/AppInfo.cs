// Stand-in for Xamarin.Essentials.AppInfo: the app's name and version, as the host sets them.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The running app's name and version.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// Set by the host before start; read by the app.
        /// </summary>
        public static string PackageName { get; set; } = "au.gov.pribeza.app";

        public static string Name { get; set; } = "PRIBEZA";

        public static string VersionString { get; set; } = "1.0.0";

        public static Version Version => Version.Parse(VersionString);

        public static string BuildString { get; set; } = "1";
    }
}
