/*
 * Registers the Android services in a fixed order. Cross-platform setup runs first, then the
 * Android implementation of each service interface, and module-specific registration runs last,
 * after every platform registration is in place. Most services are registered as singletons
 * through factory lambdas. Three use plain Register instead, and the location service is
 * registered only when nothing was registered for it earlier.
 */
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Droid
{
    public static class Dependencies
    {
        /// <summary>
        /// Register any platform specific services
        /// </summary>
        public static void Register()
        {
            // Cross platform dependencies
            PRIBEZA.App.Dependencies.Setup();

            // These three go through Register rather than RegisterSingleton, so their lifetime is
            // whatever ServiceContainer.Register gives, not the one-per-application scope used
            // below.
            ServiceContainer.Register<IExportService, Services.ExportService_Android>();
            ServiceContainer.Register<ILocalNotificationService, Services.LocalNotificationService>();
            ServiceContainer.Register<ISQLite, Services.SQLite_Android>();

            // Unique singleton scope for certain types (only one per application instance)
            ServiceContainer.RegisterSingleton<IAccessibilityService>(() => new Services.AccessibilityService_Android());
            ServiceContainer.RegisterSingleton<IAnalyticsService>(() => new Services.AnalyticsService_Android());
            ServiceContainer.RegisterSingleton<IAppPreferencesService>(() => new Services.AppPreferencesService_Android());
            ServiceContainer.RegisterSingleton<IBiometricService>(() => new Services.BiometricService_Android());
            ServiceContainer.RegisterSingleton<ICloudBackupService>(() => new Services.CloudBackupService_Android());
            ServiceContainer.RegisterSingleton<ICompressionService>(() => new Services.CompressionService_Android());
            ServiceContainer.RegisterSingleton<IDiagnosticsService>(() => new Services.DiagnosticsService_Android());
            ServiceContainer.RegisterSingleton<IDialogService>(() => new Services.DialogService_Android());
            ServiceContainer.RegisterSingleton<IFileSystemService>(() => new Services.FileSystemService_Android());
            ServiceContainer.RegisterSingleton<IFontService>(() => new Services.FontService_Android());
            ServiceContainer.RegisterSingleton<IHttpService>(() => new Services.HttpService_Android());
            ServiceContainer.RegisterSingleton<IPermissionService>(() => new Services.PermissionService_Android());
            ServiceContainer.RegisterSingleton<IPhotoService>(() => new Services.PhotoService_Android());
            // Unlike its neighbours, this passes an already constructed instance instead of a
            // factory. The RemoteConfigurationService_Android constructor therefore runs right
            // here, during Register, before the location check and module registration.
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(new Services.RemoteConfigurationService_Android());
            ServiceContainer.RegisterSingleton<IScreenDisplayService>(() => new Services.ScreenDisplayService());
            ServiceContainer.RegisterSingleton<ISecureStorageService>(() => new Services.SecureStorageService_Android());
            ServiceContainer.RegisterSingleton<ISecurityService>(() => new Services.SecurityService_Android());
            ServiceContainer.RegisterSingleton<IShareReportService>(() => new Services.ShareReportService_Android());
            ServiceContainer.RegisterSingleton<IDirectionsService>(() => new Services.DirectionsService_Android());
            ServiceContainer.RegisterSingleton<IGeocodingService>(() => new Services.GeocodingService_Android());
            ServiceContainer.RegisterSingleton<IGoogleMapsApiService>(() => new Services.GoogleMapsApiService_Android());
            // Special checks for types that can be overridden for testing or other scenarios
            var locationService = ServiceContainer.Resolve<ILocationService>();
            // Nothing in this method registers ILocationService before this Resolve. A non-null
            // result therefore comes from a registration made before this point, for example
            // during PRIBEZA.App.Dependencies.Setup, and that registration is kept instead of the
            // Android one.
            if (locationService == null)
            {
                ServiceContainer.RegisterSingleton<ILocationService>(() => new Services.LocationService_Android());
            }

            // Module specific dependencies setup
            PRIBEZA.App.Dependencies.Register();
        }
    }
}
