/*
 * Tests RemoteConfigurationManager.SystemMessages against one published platform_support_end_date
 * entry, with device and app info replaced by fixed-value proxies (device 14.0, app 1.5.0). The
 * constructor registers these services and Dispose puts the previous ones back. The "Services"
 * collection keeps these tests from running alongside others that share ServiceContainer. Each
 * case initialises the manager, publishes the entry and then reads the messages.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using Xunit;

namespace PRIBEZA.App.Tests.App.AppWide
{
    /// <summary>
    /// The support notices a device gets from the published end dates of its operating system
    /// version, against today's date.
    /// </summary>
    [Collection("Services")]
    public class SystemMessageRulesTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the previous services are
        /// captured before they are replaced.
        /// </summary>
        private readonly TestRemoteConfigurationService _remoteConfiguration = new TestRemoteConfigurationService();
        private readonly IRemoteConfigurationService _previousRemoteConfiguration = ServiceContainer.Resolve<IRemoteConfigurationService>();
        private readonly IAppInfoService _previousAppInfo = ServiceContainer.Resolve<IAppInfoService>();
        private readonly IDeviceInfoService _previousDeviceInfo = ServiceContainer.Resolve<IDeviceInfoService>();

        public SystemMessageRulesTests()
        {
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(_remoteConfiguration);
            ServiceContainer.RegisterSingleton(PropertyValuesProxy.Create<IDeviceInfoService>(new Dictionary<string, object>
            {
                { nameof(IDeviceInfoService.VersionString), "14.0" },
                { nameof(IDeviceInfoService.Version), new Version(14, 0) }
            }));
            ServiceContainer.RegisterSingleton(PropertyValuesProxy.Create<IAppInfoService>(new Dictionary<string, object>
            {
                { nameof(IAppInfoService.VersionString), "1.5.0" }
            }));
        }

        public void Dispose()
        {
            ServiceContainer.RegisterSingleton(_previousRemoteConfiguration);
            ServiceContainer.RegisterSingleton(_previousAppInfo);
            ServiceContainer.RegisterSingleton(_previousDeviceInfo);
        }

        /// <summary>
        /// A far-future platform end only warns that support is ending, while a past one says it
        /// has ended. Both ends past give one combined notice, and a past authentication end with a
        /// future platform end gives two notices in that order. An entry for version 13 does not
        /// match the device's 14, so it gives none.
        /// </summary>
        [Theory]
        [InlineData("14", "01/01/2999", "", new[] { SystemMessage.PlatformSupportIsEnding })]
        [InlineData("14", "01/01/2000", "", new[] { SystemMessage.PlatformSupportHasEnded })]
        [InlineData("14", "01/01/2000", "01/01/2000", new[] { SystemMessage.PlatformAndAuthenticationSupportHasEnded })]
        [InlineData("14", "01/01/2999", "01/01/2000", new[] { SystemMessage.AuthenticationUnavailable, SystemMessage.PlatformSupportIsEnding })]
        [InlineData("13", "01/01/2000", "01/01/2000", new SystemMessage[0])]
        public async Task SupportEndDates_ChooseTheNoticeForThisVersionAndDate(string platformVersion, string platformEnd, string authenticationEnd, SystemMessage[] expected)
        {
            // The entry is published after Initialise, so the messages read below must reflect
            // values set after initialising.
            await RemoteConfigurationManager.Initialise();
            _remoteConfiguration.PublishedValues["platform_support_end_date"] =
                $"[{{\"platformVersion\":\"{platformVersion}\",\"platformSupportEndDate\":\"{platformEnd}\",\"authenticationSupportEndDate\":\"{authenticationEnd}\"}}]";

            Assert.Equal(expected, RemoteConfigurationManager.SystemMessages);
        }
    }
}
