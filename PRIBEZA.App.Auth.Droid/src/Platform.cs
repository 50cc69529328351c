/*
 * Connects Android activity events to the shared authentication layer. OnCreate has to run first:
 * it starts current-activity tracking and Xamarin.Essentials, then sets up the service container
 * and registers the Android implementation of each platform service. OnResume and OnNewIntent turn
 * events into messenger messages, and OnRequestPermissionsResult hands permission results to
 * Xamarin.Essentials. Each method logs any exception rather than letting it reach the calling
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using PRIBEZA.App.Auth.Droid.Services;
using PRIBEZA.App.Auth.Messages;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using Plugin.CurrentActivity;

namespace PRIBEZA.App.Auth.Droid
{
    public class Platform
    {
        public static void OnCreate(Activity activity, Bundle bundle)
        {
            try
            {
                CrossCurrentActivity.Current.Init(activity, bundle);
                Xamarin.Essentials.Platform.Init(activity, bundle);

                ServiceContainer.Setup();
                ServiceContainer.RegisterSingleton<IAccessiblityService>(() => new AccessibilityService());
                ServiceContainer.RegisterSingleton<IDeviceSettingsService>(() => new DeviceSettingsService());
                ServiceContainer.RegisterSingleton<IBiometricService>(() => new BiometricService());
                ServiceContainer.RegisterSingleton<IBrowserService>(() => new BrowserService());
                // Unlike the other registrations, which pass factory lambdas, the cryptography
                // service is constructed here, during OnCreate, and the instance itself is
                // registered.
                ServiceContainer.RegisterSingleton<ICryptographyService>(new CryptographyService());
                ServiceContainer.RegisterSingleton<IDialogService>(() => new DialogService());
                ServiceContainer.RegisterSingleton<IFontService>(() => new FontService());
                ServiceContainer.RegisterSingleton<IHttpService>(() => new HttpService());
                ServiceContainer.RegisterSingleton<IScreenDisplayService>(() => new ScreenDisplayService());
            }
            catch (System.Exception ex)
            {
                // A failure is only logged, so any registration after the failing step is skipped
                // and OnCreate still returns normally.
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public static void OnResume()
        {
            try
            {
                ServiceUtilities.Messenger.Publish(new OnResumeMessage());
            }
            catch (System.Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            try
            {
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (System.Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public static bool OnNewIntent(Intent intent)
        {
            try
            {
                // A null intent or one without data skips the branch. The prefix test against
                // Values.RedirectUrl ignores case, so a data string that differs from it only in
                // letter case still matches.
                if (intent?.Data != null && intent.Data.ToString() is string uriString &&
                    uriString.StartsWith(Values.RedirectUrl, System.StringComparison.OrdinalIgnoreCase))
                {
                    var uri = new System.Uri(uriString);
                    ServiceUtilities.Messenger.Publish(new AuthenticationResultMessage(uri));
                    // Returning true tells the caller the intent was handled as an authentication
                    // result; unmatched intents and any exception, such as the Uri constructor
                    // rejecting the string, return false.
                    return true;
                }

                return false;
            }
            catch (System.Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }
    }
}
