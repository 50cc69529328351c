/*
 * Pairs an operating system version with an app version. The string constructor parses both
 * through VersionUtilities, the platform one as VersionType.OperatingSystem and the app one as
 * VersionType.Default; JSON conversion uses VersionConverter with the same split.
 */
using System;
using Newtonsoft.Json;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Models.RemoteConfiguration
{
    public class AppVersionModel
    {
        public AppVersionModel()
        {
        }

        public AppVersionModel(string platformVersion, string appVersion)
        {
            PlatformVersion = VersionUtilities.ParseVersion(platformVersion, VersionType.OperatingSystem);
            AppVersion = VersionUtilities.ParseVersion(appVersion, VersionType.Default);
        }

        public AppVersionModel(Version platformVersion, Version appVersion)
        {
            PlatformVersion = platformVersion;
            AppVersion = appVersion;
        }

        [JsonProperty("platformVersion")]
        [JsonConverter(typeof(VersionConverter), VersionType.OperatingSystem)]
        public Version PlatformVersion { get; set; }

        /// <summary>
        /// No converter argument here, so the converter's own default version type applies.
        /// </summary>
        [JsonProperty("appVersion")]
        [JsonConverter(typeof(VersionConverter))]
        public Version AppVersion { get; set; }
    }
}
