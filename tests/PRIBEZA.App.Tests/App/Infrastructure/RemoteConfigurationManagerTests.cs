/*
 * Tests of RemoteConfigurationManager. Fake remote configuration, device info and app info are
 * registered in the ServiceContainer before each test, and the earlier registrations are put back
 * afterwards. Each test awaits Initialise, then changes published values or the app version and
 * reads feature status or system messages. Because the test service reads PublishedValues on every
 * call, values published after Initialise still take effect.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// The gates screens and navigation read from the remote configuration: a feature's status
    /// from its enabled flag and minimum app version, and the messages shown at startup.
    /// </summary>
    [Collection("Services")]
    public class RemoteConfigurationManagerTests : IDisposable
    {
        /// <summary>
        /// Its PublishedValues override the defaults that Initialise passes in.
        /// </summary>
        private readonly TestRemoteConfigurationService _remoteConfiguration = new TestRemoteConfigurationService();
        /// <summary>
        /// Field initializers run before the constructor replaces these registrations, so the
        /// originals are captured here for Dispose to restore.
        /// </summary>
        private readonly IRemoteConfigurationService _previousRemoteConfiguration = ServiceContainer.Resolve<IRemoteConfigurationService>();
        private readonly IAppInfoService _previousAppInfo = ServiceContainer.Resolve<IAppInfoService>();
        private readonly IDeviceInfoService _previousDeviceInfo = ServiceContainer.Resolve<IDeviceInfoService>();

        public RemoteConfigurationManagerTests()
        {
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(_remoteConfiguration);
            // Reports the device as OS 14.0, which is used to pick the per-platform version
            // entries below.
            ServiceContainer.RegisterSingleton(PropertyValuesProxy.Create<IDeviceInfoService>(new Dictionary<string, object>
            {
                { nameof(IDeviceInfoService.VersionString), "14.0" },
                { nameof(IDeviceInfoService.Version), new Version(14, 0) }
            }));
            // The app starts at 1.5.0, and tests can change this later with UseAppVersion.
            UseAppVersion("1.5.0");
        }

        public void Dispose()
        {
            ServiceContainer.RegisterSingleton(_previousRemoteConfiguration);
            ServiceContainer.RegisterSingleton(_previousAppInfo);
            ServiceContainer.RegisterSingleton(_previousDeviceInfo);
        }

        /// <summary>
        /// Replaces the registered app info, so it can be called after Initialise to test a
        /// different installed version.
        /// </summary>
        private static void UseAppVersion(string versionString)
        {
            ServiceContainer.RegisterSingleton(PropertyValuesProxy.Create<IAppInfoService>(new Dictionary<string, object>
            {
                { nameof(IAppInfoService.VersionString), versionString }
            }));
        }

        [Fact]
        public async Task DeclaredDefaults_EnableEveryFeatureAndRaiseNoSystemMessage()
        {
            // With nothing published, the defaults alone are expected to enable every feature and
            // give 2024 as the latest tax-rates year.
            await RemoteConfigurationManager.Initialise();

            foreach (RemoteConfigurationFeature feature in Enum.GetValues(typeof(RemoteConfigurationFeature)))
            {
                Assert.Equal(RemoteConfigurationFeatureStatus.Enabled, RemoteConfigurationManager.GetFeatureStatus(feature));
            }

            Assert.False(RemoteConfigurationManager.AppUpdateRequired);
            Assert.Empty(RemoteConfigurationManager.SystemMessages);
            Assert.Equal(2024, RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.TaxRatesLatestYear));
        }

        [Fact]
        public async Task FeatureSwitchedOff_IsDisabledEvenWhenTheAppIsAlsoTooOld()
        {
            await RemoteConfigurationManager.Initialise();
            // Published after Initialise, and expected to be read when the status is asked for.
            _remoteConfiguration.PublishedValues["feature_feedback_enabled"] = false;
            _remoteConfiguration.PublishedValues["feature_feedback_minimum_app_version"] = "9.0.0.0";

            Assert.Equal(RemoteConfigurationFeatureStatus.Disabled, RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.Feedback));
            Assert.False(RemoteConfigurationFeature.Feedback.IsEnabled());
            // Switching Feedback off leaves other features untouched.
            Assert.True(RemoteConfigurationFeature.Super.IsEnabled());
        }

        [Theory]
        [InlineData("1.4.9", RemoteConfigurationFeatureStatus.UpdateRequired)]
        [InlineData("1.5", RemoteConfigurationFeatureStatus.Enabled)]
        public async Task MinimumAppVersion_RequiresAnUpdateOnlyBelowIt(string appVersion, RemoteConfigurationFeatureStatus expected)
        {
            await RemoteConfigurationManager.Initialise();
            _remoteConfiguration.PublishedValues["feature_super_minimum_app_version"] = "1.5.0.0";
            UseAppVersion(appVersion);

            Assert.Equal(expected, RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.Super));
        }

        [Fact]
        public async Task PublishedVersions_RaiseTheUpdateMessagesForThisDevice()
        {
            await RemoteConfigurationManager.Initialise();
            _remoteConfiguration.PublishedValues["platform_latest_app_version"] =
                "[{\"platformVersion\":\"10\",\"appVersion\":\"2.0\"},{\"platformVersion\":\"15\",\"appVersion\":\"3.0\"}]";

            Assert.Equal(new Version(2, 0, 0, 0), RemoteConfigurationManager.LatestAppVersion);
            Assert.Equal(new List<SystemMessage> { SystemMessage.AppUpdateAvailable }, RemoteConfigurationManager.SystemMessages);

            // Once an update is required, only the required message is expected, and the available
            // one is dropped.
            _remoteConfiguration.PublishedValues["platform_app_update_required"] = true;

            Assert.True(RemoteConfigurationManager.AppUpdateRequired);
            Assert.Equal(new List<SystemMessage> { SystemMessage.AppUpdateRequired }, RemoteConfigurationManager.SystemMessages);
        }
    }
}
