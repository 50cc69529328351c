/*
 * Exposes Auth's platform services and service clients as static properties that ask the shared
 * ServiceContainer on every read, so nothing is cached here. A type registered with Register gives
 * a new instance on each read, a singleton registration gives the same one, and re-registering a
 * type takes effect on the next read.
 */
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Interfaces;
using TinyMessenger;

namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// Resolves Auth's services from the shared ServiceContainer; each is null while unregistered.
    /// </summary>
    internal static class ServiceUtilities
    {
        #region Services
        /// <summary>
        /// AnalyticsUtilities.SendEvent reads this with ?., so while it is unregistered every event
        /// send returns false instead of throwing.
        /// </summary>
        internal static IAnalyticsService Analytics => ServiceContainer.Resolve<IAnalyticsService>();

        internal static IAppInfoService AppInfo => ServiceContainer.Resolve<IAppInfoService>();

        internal static IAppPreferencesService AppPreferences => ServiceContainer.Resolve<IAppPreferencesService>();

        /// <summary>
        /// HandleResult uses its IsEligibleForLocalAuthentication to decide whether to offer quick
        /// login after a first login or when a re-prompt is due.
        /// </summary>
        internal static IAuthenticationService Authentication => ServiceContainer.Resolve<IAuthenticationService>();

        internal static IBiometricService Biometric => ServiceContainer.Resolve<IBiometricService>();

        internal static IBrowserService Browser => ServiceContainer.Resolve<IBrowserService>();

        internal static ICryptographyService Cryptography => ServiceContainer.Resolve<ICryptographyService>();

        internal static IDeviceInfoService DeviceInfo => ServiceContainer.Resolve<IDeviceInfoService>();

        internal static IDeviceSettingsService DeviceSettings => ServiceContainer.Resolve<IDeviceSettingsService>();

        internal static IDialogService Dialog => ServiceContainer.Resolve<IDialogService>();

        /// <summary>
        /// ExternalAuthenticationViewModel.InitialiseDataAsync starts the browser sign-in through
        /// this.
        /// </summary>
        internal static IExternalAuthenticationService ExternalAuthentication => ServiceContainer.Resolve<IExternalAuthenticationService>();

        internal static IFileSystemService FileSystem => ServiceContainer.Resolve<IFileSystemService>();

        internal static IFontService Font => ServiceContainer.Resolve<IFontService>();

        /// <summary>
        /// HttpUtilities reads this on every access to get a client with a 60 second timeout.
        /// </summary>
        internal static IHttpService Http => ServiceContainer.Resolve<IHttpService>();

        internal static ILoggingService Logging => ServiceContainer.Resolve<ILoggingService>();

        internal static IMainThreadService MainThread => ServiceContainer.Resolve<IMainThreadService>();

        internal static ITinyMessengerHub Messenger => ServiceContainer.Resolve<ITinyMessengerHub>();

        internal static IScreenDisplayService ScreenDisplay => ServiceContainer.Resolve<IScreenDisplayService>();

        internal static ISecureStorageService SecureStorage => ServiceContainer.Resolve<ISecureStorageService>();

        internal static ISessionService Session => ServiceContainer.Resolve<ISessionService>();
        #endregion

        #region Service Clients
        internal static ICredentialServiceClient Credential => ServiceContainer.Resolve<ICredentialServiceClient>();

        /// <summary>
        /// DateTimeUtilities.ServerDateTime.Fetch calls Get on this, so the reply's Date header can
        /// reset the server clock offset.
        /// </summary>
        internal static IDateTimeServiceClient DateTimeClient => ServiceContainer.Resolve<IDateTimeServiceClient>();

        internal static IOpenIdServiceClient OpenId => ServiceContainer.Resolve<IOpenIdServiceClient>();

        internal static ISecurityAttributesServiceClient SecurityAttributes => ServiceContainer.Resolve<ISecurityAttributesServiceClient>();
        #endregion
    }
}
