using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.ServiceClient.Interfaces;
using TinyMessenger;

namespace PRIBEZA.App.Utilities
{
    #region Public Classes
    /// <summary>
    /// Short access to the registered services and clients. Each property resolves from the
    /// ServiceContainer on every access, so callers see whatever is registered at that moment.
    /// </summary>
    public static class ServiceUtilities
    {
        #region Services
        /// <summary>The accessibility service.</summary>
        public static IAccessibilityService Accessibility => ServiceContainer.Resolve<IAccessibilityService>();

        /// <summary>The analytics service.</summary>
        public static IAnalyticsService Analytics => ServiceContainer.Resolve<IAnalyticsService>();

        /// <summary>The application information service.</summary>
        public static IAppInfoService AppInfo => ServiceContainer.Resolve<IAppInfoService>();

        /// <summary>The preferences service.</summary>
        public static IAppPreferencesService AppPreferences => ServiceContainer.Resolve<IAppPreferencesService>();

        /// <summary>The authentication service.</summary>
        public static IAuthenticationService Authentication => ServiceContainer.Resolve<IAuthenticationService>();

        /// <summary>The biometric service.</summary>
        public static IBiometricService Biometric => ServiceContainer.Resolve<IBiometricService>();

        /// <summary>The cloud backup service.</summary>
        public static ICloudBackupService CloudBackupService => ServiceContainer.Resolve<ICloudBackupService>();

        /// <summary>The compression service.</summary>
        public static ICompressionService Compression => ServiceContainer.Resolve<ICompressionService>();

        /// <summary>The connectivity service.</summary>
        public static IConnectivityService Connectivity => ServiceContainer.Resolve<IConnectivityService>();

        /// <summary>The device information service.</summary>
        public static IDeviceInfoService DeviceInfo => ServiceContainer.Resolve<IDeviceInfoService>();

        /// <summary>The diagnostics service.</summary>
        public static IDiagnosticsService Diagnostics => ServiceContainer.Resolve<IDiagnosticsService>();

        /// <summary>The dialog service.</summary>
        public static IDialogService Dialog => ServiceContainer.Resolve<IDialogService>();

        /// <summary>The directions service.</summary>
        public static IDirectionsService Directions => ServiceContainer.Resolve<IDirectionsService>();

        /// <summary>The export service.</summary>
        public static IExportService Export => ServiceContainer.Resolve<IExportService>();

        /// <summary>The file system service.</summary>
        public static IFileSystemService FileSystem => ServiceContainer.Resolve<IFileSystemService>();

        /// <summary>The font service.</summary>
        public static IFontService FontService => ServiceContainer.Resolve<IFontService>();

        /// <summary>The geocoding service.</summary>
        public static IGeocodingService Geocoding => ServiceContainer.Resolve<IGeocodingService>();

        /// <summary>The Google Maps API service.</summary>
        public static IGoogleMapsApiService GoogleMapsApi => ServiceContainer.Resolve<IGoogleMapsApiService>();

        /// <summary>The HTTP service.</summary>
        public static IHttpService Http => ServiceContainer.Resolve<IHttpService>();

        /// <summary>The location service.</summary>
        public static ILocationService Location => ServiceContainer.Resolve<ILocationService>();

        /// <summary>The logging service.</summary>
        public static ILoggingService Logging => ServiceContainer.Resolve<ILoggingService>();

        /// <summary>The main thread service.</summary>
        public static IMainThreadService MainThread => ServiceContainer.Resolve<IMainThreadService>();

        /// <summary>The messenger hub.</summary>
        public static ITinyMessengerHub Messenger => ServiceContainer.Resolve<ITinyMessengerHub>();

        /// <summary>The navigation service.</summary>
        public static INavigationService Navigation => ServiceContainer.Resolve<INavigationService>();

        /// <summary>The quick action service.</summary>
        public static IQuickActionService QuickAction => ServiceContainer.Resolve<IQuickActionService>();

        /// <summary>The secure storage service.</summary>
        public static ISecureStorageService SecureStorage => ServiceContainer.Resolve<ISecureStorageService>();

        /// <summary>The security service.</summary>
        public static ISecurityService Security => ServiceContainer.Resolve<ISecurityService>();

        /// <summary>The version tracking service.</summary>
        public static IVersionTrackingService VersionTracking => ServiceContainer.Resolve<IVersionTrackingService>();
        #endregion

        #region Service Clients
        /// <summary>The actions service client.</summary>
        public static IActionsServiceClient ActionsServiceClient => ServiceContainer.Resolve<IActionsServiceClient>();

        /// <summary>The codes tables service client.</summary>
        public static ICodesTablesServiceClient CodeTableServiceClient => ServiceContainer.Resolve<ICodesTablesServiceClient>();

        /// <summary>The feedback service client.</summary>
        public static IFeedbackServiceClient FeedbackServiceClient => ServiceContainer.Resolve<IFeedbackServiceClient>();

        /// <summary>The help content service client.</summary>
        public static IHelpContentServiceClient HelpContentServiceClient => ServiceContainer.Resolve<IHelpContentServiceClient>();

        /// <summary>The tax time lifecycle service client.</summary>
        public static ITaxTimeLifecycleServiceClient TaxTimeLifecycleServiceClient => ServiceContainer.Resolve<ITaxTimeLifecycleServiceClient>();
        #endregion
    }
    #endregion
}
