using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Diagnostics
{
    /// <summary>
    /// Device details attached to each diagnostic log. The JSON names are fixed by the attributes,
    /// so renaming a property does not change the payload.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// The parameterless constructor lets Newtonsoft.Json create the object and then fill the
        /// properties during deserialization.
        /// </summary>
        public Device()
        {
        }

        /// <summary>
        /// Positional parameters. Here the release label comes before the deployment key, which is
        /// the reverse of the property order below, so positional callers must follow this list.
        /// Any string may be null, and no value is checked.
        /// </summary>
        public Device(string oemName, string model,
            string osName, string osVersion, string osBuild, int? osApiLevel,
            string appNamespace, string appVersion, string appBuild,
            string carrierName, string carrierCountry, string locale, int timeZoneOffset, string screenSize,
            string sdkName, string sdkVersion, string wrapperSdkName, string wrapperSdkVersion, string wrapperRuntimeVersion, string liveUpdateReleaseLabel, string liveUpdateDeploymentKey, string liveUpdatePackageHash)
        {
            OemName = oemName;
            Model = model;
            OsName = osName;
            OsVersion = osVersion;
            OsBuild = osBuild;
            // Nullable, so a platform without an API level can leave it unset.
            OsApiLevel = osApiLevel;
            AppNamespace = appNamespace;
            AppVersion = appVersion;
            AppBuild = appBuild;
            CarrierName = carrierName;
            CarrierCountry = carrierCountry;
            Locale = locale;
            // A plain int that cannot be null. An unset offset is 0.
            TimeZoneOffset = timeZoneOffset;
            ScreenSize = screenSize;
            SdkName = sdkName;
            SdkVersion = sdkVersion;
            WrapperSdkName = wrapperSdkName;
            WrapperSdkVersion = wrapperSdkVersion;
            WrapperRuntimeVersion = wrapperRuntimeVersion;
            // The release label and deployment key are assigned by name, so the swapped parameter
            // order cannot mix them up here.
            LiveUpdateReleaseLabel = liveUpdateReleaseLabel;
            LiveUpdateDeploymentKey = liveUpdateDeploymentKey;
            LiveUpdatePackageHash = liveUpdatePackageHash;
        }

        /// <summary>
        /// Gets or sets the OEM name.
        /// </summary>
        /// <value>OEM name.</value>
        [JsonProperty("oemName")]
        public string OemName { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>Model.</value>
        [JsonProperty("model")]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the OS name.
        /// </summary>
        /// <value>OS name.</value>
        [JsonProperty("osName")]
        public string OsName { get; set; }

        /// <summary>
        /// Gets or sets the OS version.
        /// </summary>
        /// <value>OS version.</value>
        [JsonProperty("osVersion")]
        public string OsVersion { get; set; }

        /// <summary>
        /// Gets or sets the OS build.
        /// </summary>
        /// <value>OS build.</value>
        [JsonProperty("osBuild")]
        public string OsBuild { get; set; }

        /// <summary>
        /// Gets or sets the OS API level.
        /// </summary>
        /// <value>OS API level.</value>
        [JsonProperty("osApiLevel")]
        public int? OsApiLevel { get; set; }

        /// <summary>
        /// Gets or sets the app namespace.
        /// </summary>
        /// <value>App namespace.</value>
        [JsonProperty("appNamespace")]
        public string AppNamespace { get; set; }

        /// <summary>
        /// Gets or sets the app version.
        /// </summary>
        /// <value>App version.</value>
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the app build.
        /// </summary>
        /// <value>App build.</value>
        [JsonProperty("appBuild")]
        public string AppBuild { get; set; }

        /// <summary>
        /// Gets or sets the carrier name.
        /// </summary>
        /// <value>Carrier name.</value>
        [JsonProperty("carrierName")]
        public string CarrierName { get; set; }

        /// <summary>
        /// Gets or sets the carrier country.
        /// </summary>
        /// <value>Carrier country.</value>
        [JsonProperty("carrierCountry")]
        public string CarrierCountry { get; set; }

        /// <summary>
        /// Gets or sets the locale.
        /// </summary>
        /// <value>Locale.</value>
        [JsonProperty("locale")]
        public string Locale { get; set; }

        /// <summary>
        /// Gets or sets the time zone offset.
        /// </summary>
        /// <value>Time zone offset.</value>
        [JsonProperty("timeZoneOffset")]
        public int TimeZoneOffset { get; set; }

        /// <summary>
        /// Gets or sets the screen size.
        /// </summary>
        /// <value>Screen size.</value>
        [JsonProperty("screenSize")]
        public string ScreenSize { get; set; }

        /// <summary>
        /// Gets or sets the app center SDK name.
        /// </summary>
        /// <value>App center SDK name.</value>
        [JsonProperty("sdkName")]
        public string SdkName { get; set; }

        /// <summary>
        /// Gets or sets the SDK version.
        /// </summary>
        /// <value>SDK version.</value>
        [JsonProperty("sdkVersion")]
        public string SdkVersion { get; set; }

        /// <summary>
        /// Gets or sets wrapper SDK name.
        /// </summary>
        /// <value>Wrapper SDK name.</value>
        [JsonProperty("wrapperSdkName")]
        public string WrapperSdkName { get; set; }

        /// <summary>
        /// Gets or sets the wrapper SDK version.
        /// </summary>
        /// <value>Wrapper SDK version.</value>
        [JsonProperty("wrapperSdkVersion")]
        public string WrapperSdkVersion { get; set; }

        /// <summary>
        /// Gets or sets version of the wrapper SDK's library. For example CodePush version.
        /// </summary>
        /// <value>Wrapper SDK version.</value>
        [JsonProperty("wrapperRuntimeVersion")]
        public string WrapperRuntimeVersion { get; set; }

        /// <summary>
        /// Gets or sets CodePush deployment key.
        /// </summary>
        /// <value>CodePush deployment key.</value>
        [JsonProperty("liveUpdateDeploymentKey")]
        public string LiveUpdateDeploymentKey { get; set; }

        /// <summary>
        /// Gets or sets CodePush release label for the specific update (e.g. "v3").
        /// </summary>
        /// <value>CodePush release label.</value>
        [JsonProperty("liveUpdateReleaseLabel")]
        public string LiveUpdateReleaseLabel { get; set; }

        /// <summary>
        /// Gets or sets CodePush package hash for the specific update.
        /// </summary>
        /// <value>CodePush package hash.</value>
        [JsonProperty("liveUpdatePackageHash")]
        public string LiveUpdatePackageHash { get; set; }
    }
}
