// Stands in for PRIBEZA.App.Droid's MainActivity.OnCreate/OnStart/OnResume/OnStop/OnBackPressed and
// PRIBEZA.App.Droid's Dependencies.Register, with PRIBEZA.App.Auth.Droid's
// Platform.OnCreate/OnResume: the same steps, in the same order, with the Linux stand-ins of the
// device services.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Linux.Services;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Startup;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux
{
    public static partial class AppStart
    {
        static partial void Describe(string importPath, ref Action register, ref Func<Application> createApp, ref Action<LinuxDevice> started)
        {
            register = Register;
            // a link of the app's own scheme, as MainActivity's launch from a URI takes it
            var link = Uri.TryCreate(importPath, UriKind.Absolute, out var uri) && uri.Scheme == new Uri(Common.Values.Deductions.UriValueBackup).Scheme ? uri : null;
            createApp = () =>
            {
                var app = new App();
                // as soon as the app starts, queue up the check for the security provider
                StartupManager.QueueGoogleSecurityProviderCheckAction();
                App.ScreenHeight = 2340;
                App.ScreenWidth = 1080;
                // a file the device was opened with is imported by the startup actions; a link
                // opens its screen once the dashboard shows
                if (link != null)
                {
                    _ = AppNavigation.NavigateToFromPribezaSchemeUri(link);
                }
                else if (!string.IsNullOrEmpty(importPath))
                {
                    StartupManager.QueueImportDatabaseAction(importPath, false);
                }
                ServiceUtilities.Messenger.Publish(new ApplicationStateChangedMessage(app, ApplicationState.Started));
                return app;
            };
            started = device =>
            {
                device.UiThread.Invoke(() => Auth.Utilities.ServiceUtilities.Messenger.Publish(new Auth.Messages.OnResumeMessage()));
                device.Screen.Back = () => OnBackPressed(device);
                device.Stopping += () => ServiceUtilities.Messenger.Publish(new ApplicationStateChangedMessage(device.App, ApplicationState.Stopped));
            };
        }

        private static void Register()
        {
            App.StartupTimer = Stopwatch.StartNew();

            // Auth's platform services (PRIBEZA.App.Auth.Droid's Platform.OnCreate)
            Auth.Services.ServiceContainer.Setup();
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IAccessiblityService>(() => new AccessibilityService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IDeviceSettingsService>(() => new DeviceSettingsService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IBiometricService>(() => new BiometricService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IBrowserService>(() => new BrowserService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.ICryptographyService>(new CryptographyService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IDialogService>(() => new DialogService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IFontService>(() => new FontService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IHttpService>(() => new HttpService_Linux());
            Auth.Services.ServiceContainer.RegisterSingleton<Auth.Services.Interfaces.IScreenDisplayService>(() => new ScreenDisplayService_Linux());

            // the device services (PRIBEZA.App.Droid's Dependencies.Register)
            PRIBEZA.App.Dependencies.Setup();
            ServiceContainer.Register<IExportService, ExportService_Linux>();
            ServiceContainer.Register<ILocalNotificationService, LocalNotificationService_Linux>();
            ServiceContainer.Register<ISQLite, SQLite_Linux>();
            ServiceContainer.RegisterSingleton<IAccessibilityService>(() => new AccessibilityService_Linux());
            ServiceContainer.RegisterSingleton<IAnalyticsService>(() => new AnalyticsService_Linux());
            ServiceContainer.RegisterSingleton<IAppPreferencesService>(() => new AppPreferencesService_Linux());
            ServiceContainer.RegisterSingleton<IBiometricService>(() => new BiometricService_Linux());
            ServiceContainer.RegisterSingleton<ICloudBackupService>(() => new CloudBackupService_Linux());
            ServiceContainer.RegisterSingleton<ICompressionService>(() => new CompressionService_Linux());
            ServiceContainer.RegisterSingleton<IDiagnosticsService>(() => new DiagnosticsService_Linux());
            ServiceContainer.RegisterSingleton<IDialogService>(() => new DialogService_Linux());
            ServiceContainer.RegisterSingleton<IFileSystemService>(() => new FileSystemService_Linux());
            ServiceContainer.RegisterSingleton<IFontService>(() => new FontService_Linux());
            ServiceContainer.RegisterSingleton<IHttpService>(() => new HttpService_Linux());
            ServiceContainer.RegisterSingleton<IPermissionService>(() => new PermissionService_Linux());
            ServiceContainer.RegisterSingleton<IPhotoService>(() => new PhotoService_Linux());
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(new RemoteConfigurationService_Linux());
            ServiceContainer.RegisterSingleton<IScreenDisplayService>(() => new ScreenDisplayService_Linux());
            ServiceContainer.RegisterSingleton<ISecureStorageService>(() => new SecureStorageService_Linux());
            ServiceContainer.RegisterSingleton<ISecurityService>(() => new SecurityService_Linux());
            ServiceContainer.RegisterSingleton<IShareReportService>(() => new ShareReportService_Linux());
            ServiceContainer.RegisterSingleton<IDirectionsService>(() => new GoogleMapsApiService_Linux());
            ServiceContainer.RegisterSingleton<IGeocodingService>(() => new GoogleMapsApiService_Linux());
            ServiceContainer.RegisterSingleton<IGoogleMapsApiService>(() => new GoogleMapsApiService_Linux());
            if (ServiceContainer.Resolve<ILocationService>() == null)
            {
                ServiceContainer.RegisterSingleton<ILocationService>(() => new LocationService_Linux());
            }
            PRIBEZA.App.Dependencies.Register();
        }

        /// <summary>
        /// The back button as MainActivity handles it: an open popup first; a page that forbids
        /// going back, or the first page, sends the app to the background; a custom page handles
        /// back itself.
        /// </summary>
        private static async Task OnBackPressed(LinuxDevice device)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await device.Screen.PressBack();
                return;
            }
            if (AppNavigation.CurrentPage is INavigationProperties pageToNavigateOn)
            {
                if (!pageToNavigateOn.CanNavigateBack)
                {
                    // Only a notice is recorded here. The app stays in the foreground and gets
                    // neither a sleep nor a Stopped message. On Android, a task moved to the
                    // background has its activity stopped.
                    device.Notice("the app moved to the background");
                    return;
                }
            }
            else
            {
                var navigationPage = AppNavigation.GetRootNavigationPage();
                if (navigationPage?.Navigation?.ModalStack != null && !navigationPage.Navigation.ModalStack.Any()
                    && (navigationPage.Navigation.NavigationStack?.Count == 1 || AppNavigation.PreviousPage is StartupView))
                {
                    device.Notice("the app moved to the background");
                    return;
                }
            }
            if (AppNavigation.CurrentPage is CustomContentPage contentPage)
            {
                await contentPage.OnBack();
            }
            else
            {
                device.App.MainPage?.SendBackButtonPressed();
            }
        }
    }
}
