/*
 * Holds, for one operating system version, the dates when platform support and authentication
 * support end. The string constructor parses the version as an operating system version and each
 * date with ToDateTime in DateTimeFormat.Date; JSON conversion uses VersionConverter and
 * DateConverter for the same fields.
 */
using System;
using Newtonsoft.Json;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Models.RemoteConfiguration
{
    public class SupportDateModel
    {
        public SupportDateModel()
        {
        }

        public SupportDateModel(string platformVersion, string platformSupportEndDate, string authenticationSupportEndDate)
        {
            PlatformVersion = VersionUtilities.ParseVersion(platformVersion, VersionType.OperatingSystem);

            // Null, empty or whitespace input is skipped instead of parsed, so the property stays
            // null; for example "  " leaves PlatformSupportEndDate null.
            if (!string.IsNullOrWhiteSpace(platformSupportEndDate))
            {
                PlatformSupportEndDate = platformSupportEndDate.ToDateTime(DateTimeFormat.Date);
            }

            if (!string.IsNullOrWhiteSpace(authenticationSupportEndDate))
            {
                AuthenticationSupportEndDate = authenticationSupportEndDate.ToDateTime(DateTimeFormat.Date);
            }
        }

        /// <summary>
        /// Takes values already parsed, so null dates are stored as given.
        /// </summary>
        public SupportDateModel(Version platformVersion, DateTime? platformSupportEndDate, DateTime? authenticationSupportEndDate)
        {
            PlatformVersion = platformVersion;
            PlatformSupportEndDate = platformSupportEndDate;
            AuthenticationSupportEndDate = authenticationSupportEndDate;
        }

        [JsonProperty("platformVersion")]
        [JsonConverter(typeof(VersionConverter), VersionType.OperatingSystem)]
        public Version PlatformVersion { get; set; }

        [JsonProperty("platformSupportEndDate")]
        [JsonConverter(typeof(DateConverter))]
        public DateTime? PlatformSupportEndDate { get; set; }

        [JsonProperty("authenticationSupportEndDate")]
        [JsonConverter(typeof(DateConverter))]
        public DateTime? AuthenticationSupportEndDate { get; set; }
    }
}
