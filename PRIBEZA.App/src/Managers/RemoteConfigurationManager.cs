using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.RemoteConfiguration;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// Reads the app's remote configuration: feature switches with their minimum app versions,
    /// the forced-update flag, the latest app versions, the platform support end dates and the
    /// latest financial years. Values come from the registered remote configuration service, which
    /// is seeded with each parameter's declared default.
    /// </summary>
    public static class RemoteConfigurationManager
    {
        #region Fields

        /// <summary>
        /// How old, in seconds, cached values may be before a default fetch asks again.
        /// </summary>
        private const int DefaultFetchIntervalInSeconds = 3600;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a fetch that brought new values.
        /// </summary>
        public static event EventHandler ConfigurationChanged;

        #endregion

        #region Properties

        private static IRemoteConfigurationService RemoteConfiguration => ServiceContainer.Resolve<IRemoteConfigurationService>();

        private static Version AppVersion => VersionUtilities.ParseVersion(ServiceUtilities.AppInfo.VersionString, VersionType.Default);

        private static Version PlatformVersion => VersionUtilities.ParseVersion(ServiceUtilities.DeviceInfo.VersionString, VersionType.OperatingSystem);

        /// <summary>
        /// True when the configuration says this version of the app must be updated before use.
        /// </summary>
        public static bool AppUpdateRequired => GetBoolean(RemoteConfigurationParameter.AppUpdateRequired);

        /// <summary>
        /// The latest app version offered for this device's operating system: the entry with the
        /// highest platform version not above the device's. Null when no entry applies.
        /// </summary>
        public static Version LatestAppVersion => Deserialize<AppVersionModel>(RemoteConfigurationParameter.LatestAppVersions)
                                                      .Where(x => x.PlatformVersion != null && x.PlatformVersion <= PlatformVersion)
                                                      .OrderByDescending(x => x.PlatformVersion)
                                                      .FirstOrDefault()?.AppVersion;

        /// <summary>
        /// The date support ends for this device's operating system, or DateTime.MinValue when it
        /// has no end date.
        /// </summary>
        public static DateTime EndOfPlatformSupportDate => SupportDate?.PlatformSupportEndDate ?? DateTime.MinValue;

        /// <summary>
        /// The support dates for this device's operating system: the entry with the lowest
        /// platform version not below the device's, so an entry covers its version and older ones.
        /// </summary>
        private static SupportDateModel SupportDate => Deserialize<SupportDateModel>(RemoteConfigurationParameter.SupportEndDates)
                                                           .Where(x => x.PlatformVersion != null && x.PlatformVersion >= PlatformVersion)
                                                           .OrderBy(x => x.PlatformVersion)
                                                           .FirstOrDefault();

        /// <summary>
        /// The system messages that currently apply, in their Order ranking.
        /// </summary>
        public static List<SystemMessage> SystemMessages
        {
            get
            {
                var messages = new List<SystemMessage>();
                var today = DateUtilities.DateTime.Now.Date;

                if (AppUpdateRequired)
                {
                    messages.Add(SystemMessage.AppUpdateRequired);
                }
                else if (LatestAppVersion is Version latestAppVersion && AppVersion < latestAppVersion)
                {
                    messages.Add(SystemMessage.AppUpdateAvailable);
                }

                var supportDate = SupportDate;
                var platformSupportEnded = supportDate?.PlatformSupportEndDate <= today;
                var authenticationSupportEnded = supportDate?.AuthenticationSupportEndDate <= today;

                if (GetFeatureStatus(RemoteConfigurationFeature.Authentication) != RemoteConfigurationFeatureStatus.Enabled
                    || (authenticationSupportEnded && !platformSupportEnded))
                {
                    messages.Add(SystemMessage.AuthenticationUnavailable);
                }

                if (platformSupportEnded && authenticationSupportEnded)
                {
                    messages.Add(SystemMessage.PlatformAndAuthenticationSupportHasEnded);
                }
                else if (platformSupportEnded)
                {
                    messages.Add(SystemMessage.PlatformSupportHasEnded);
                }
                else if (supportDate?.PlatformSupportEndDate != null)
                {
                    messages.Add(SystemMessage.PlatformSupportIsEnding);
                }

                return messages.OrderBy(x => x.GetAttributeOfType<OrderAttribute>().Order).ToList();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Seeds the remote configuration service with every parameter's declared default.
        /// </summary>
        public static async Task Initialise()
        {
            var defaultValues = Enum.GetValues(typeof(RemoteConfigurationParameter))
                                    .Cast<RemoteConfigurationParameter>()
                                    .Select(x => x.GetAttributeOfType<RemoteConfigurationParameterAttribute>())
                                    .ToDictionary(x => x.Key, x => x.DefaultValue);

            await RemoteConfiguration.Initialise(defaultValues);
        }

        /// <summary>
        /// Fetches the configuration. A forced fetch ignores cached values; a default fetch accepts
        /// values up to an hour old. Raises ConfigurationChanged when new values arrived.
        /// </summary>
        public static async Task<FetchStatus> Fetch(RemoteConfigurationFetchType fetchType = RemoteConfigurationFetchType.Default)
        {
            var status = await RemoteConfiguration.Fetch(fetchType == RemoteConfigurationFetchType.Forced ? 0 : DefaultFetchIntervalInSeconds);

            if (status == FetchStatus.Success)
            {
                ConfigurationChanged?.Invoke(null, EventArgs.Empty);
            }

            return status;
        }

        /// <summary>
        /// Disabled when the feature's enabled flag is off; UpdateRequired when the app version is
        /// below the feature's minimum app version; otherwise Enabled.
        /// </summary>
        public static RemoteConfigurationFeatureStatus GetFeatureStatus(RemoteConfigurationFeature feature)
        {
            var featureAttribute = feature.GetAttributeOfType<RemoteConfigurationFeatureAttribute>();

            if (!GetBoolean(featureAttribute.Enabled))
            {
                return RemoteConfigurationFeatureStatus.Disabled;
            }

            if (featureAttribute.MinimumAppVersion is RemoteConfigurationParameter minimumAppVersionParameter
                && VersionUtilities.ParseVersion(GetString(minimumAppVersionParameter), VersionType.Default) is Version minimumAppVersion
                && AppVersion < minimumAppVersion)
            {
                return RemoteConfigurationFeatureStatus.UpdateRequired;
            }

            return RemoteConfigurationFeatureStatus.Enabled;
        }

        /// <summary>
        /// Reads a financial-year parameter such as "2023-24" as the year it ends, 2024.
        /// </summary>
        public static int GetFinancialYear(RemoteConfigurationParameter parameter)
        {
            return int.Parse(GetString(parameter).Substring(0, 4)) + 1;
        }

        private static bool GetBoolean(RemoteConfigurationParameter parameter)
        {
            return RemoteConfiguration.GetBoolean(parameter.GetAttributeOfType<RemoteConfigurationParameterAttribute>().Key);
        }

        private static string GetString(RemoteConfigurationParameter parameter)
        {
            return RemoteConfiguration.GetString(parameter.GetAttributeOfType<RemoteConfigurationParameterAttribute>().Key);
        }

        /// <summary>
        /// Reads a JSON-array parameter; an empty value gives an empty list.
        /// </summary>
        private static List<T> Deserialize<T>(RemoteConfigurationParameter parameter)
        {
            var value = GetString(parameter);
            return string.IsNullOrWhiteSpace(value) ? new List<T>() : JsonConvert.DeserializeObject<List<T>>(value);
        }

        #endregion
    }
}
