/*
 * Gives static shortcuts to services registered in ServiceContainer, such as the logging and app
 * info services that the extension methods call.
 */
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Session.Services;
using PRIBEZA.App.Session.Services.Interfaces;
using PRIBEZA.App.Session.ServiceClient.Interfaces;
using IAppPreferencesService = PRIBEZA.App.Session.Services.Interfaces.IAppPreferencesService;
using ILoggingService = PRIBEZA.App.Session.Services.Interfaces.ILoggingService;

namespace PRIBEZA.App.Session.Utilities
{
    internal class ServiceUtilities
    {
        /// <summary>
        /// Each property calls Resolve on every access and stores nothing here. Whether two
        /// accesses return the same instance depends on how ServiceContainer registered the type.
        /// </summary>
        internal static IAppInfoService AppInfo => ServiceContainer.Resolve<IAppInfoService>();

        internal static IAppPreferencesService AppPreferences => ServiceContainer.Resolve<IAppPreferencesService>();

        internal static IDeviceInfoService DeviceInfo => ServiceContainer.Resolve<IDeviceInfoService>();

        internal static IFontService Font => ServiceContainer.Resolve<IFontService>();

        internal static IHttpService Http => ServiceContainer.Resolve<IHttpService>();

        internal static ILoggingService Logging => ServiceContainer.Resolve<ILoggingService>();

        internal static IMainThreadService MainThread => ServiceContainer.Resolve<IMainThreadService>();

        internal static ISessionServiceClient Session => ServiceContainer.Resolve<ISessionServiceClient>();
    }
}
