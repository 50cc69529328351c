using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Java.Util.Zip;
using Android.Net;
using Android.Runtime;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Droid.Utilities;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Extensions;
using FFImageLoading.Forms.Platform;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Views.Startup;
using PRIBEZA.App.Contracts;
using System.Linq;
using Rg.Plugins.Popup;
using Plugin.CurrentActivity;
using PRIBEZA.App.Droid.Services;
using PRIBEZA.App.Droid.Clients;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so links opened while the app is alive arrive through
    /// OnNewIntent instead of a second activity; the listed configuration changes are handled
    /// without recreating the activity.
    /// </summary>
    [Activity(MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode,
    Exported = true, LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/PRIBEZA_Theme.Splash")]
    [IntentFilter(new[] { Intent.ActionView },
             Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
             DataPathPatterns = new[] { @"/files/.*" },
             DataSchemes = new[] { PRIBEZA.App.Strings.USAGE_URI_SCHEME, "file", "content" },
             DataHost = "*",
             DataMimeType = PRIBEZA.App.Strings.USAGE_URI_MIMETYPE_COLLECTION)]
    [IntentFilter(new[] { Intent.ActionView },
             Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
             DataPathPatterns = new[] { @"/files/.*" },
             DataSchemes = new[] { PRIBEZA.App.Strings.USAGE_URI_SCHEME, "file", "content" },
             DataHost = "*",
             DataMimeType = PRIBEZA.App.Strings.USAGE_URI_MIMETYPE_GENERAL)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Gets and sets whether the <see cref="MainActivity"/> is running.
        /// </summary>
        public static bool IsRunning { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            // Any startup failure is only logged, so the activity can stay open with part of its
            // setup undone.
            try
            {
                // start a timer for tracking the startup time
                App.StartupTimer = Stopwatch.StartNew();

                // configure tab bar and toolbar
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                // Switches from the splash theme in the manifest attribute to the app theme; this
                // must happen before base.OnCreate inflates any views.
                SetTheme(Resource.Style.PRIBEZA_Theme);

                // load the app
                base.OnCreate(bundle);

                // setting custom init services
                Popup.Init(this);
                // The auth and session platforms are set up before Dependencies.Register and
                // Forms.Init, so they get the activity ahead of the shared app startup.
                PRIBEZA.App.Auth.Droid.Platform.OnCreate(this, bundle);
                PRIBEZA.App.Session.Droid.Platform.OnCreate(this, bundle);

                // Setup dependencies
                Dependencies.Register();

                // Xamarin.Forms and related initializations
                Xamarin.Forms.Forms.Init(this, bundle);
                Xamarin.FormsMaps.Init(this, bundle);
                Xamarin.Essentials.Platform.Init(this, bundle);
                CrossCurrentActivity.Current.Init(this, bundle);
                new PRIBEZA.App.Droid.Services.LocalNotificationService().SetupNotificationChannels(this);
                FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

                // Image views are prepared before LoadApplication so the first pages can render
                // cached images.
                CachedImageRenderer.InitImageViewHandler();

                // load the application
                LoadApplication(new PRIBEZA.App.App());

                // as soon as the app starts, queue up the check for the Google Security Provider
                // this has to be done after the Forms app is started so the underlying services are registered
                StartupManager.QueueGoogleSecurityProviderCheckAction();

                // cache the screen height and width
                App.ScreenHeight = Resources.DisplayMetrics.HeightPixels;
                App.ScreenWidth = Resources.DisplayMetrics.WidthPixels;

                // prevent keyboard covering bottom elements
                this.Window.SetSoftInputMode(SoftInput.AdjustResize);

                // check if we have incoming import types such as our custom scheme, or files that we can support
                HandleImportFromLaunch();

                // Always setup the action bar so that we get the styling and e.g. the actual inner
                // toolbar can be hidden in the theme. The reason for this is that custom title views
                // such as the logo view apparently do not work when the action bar is not enabled.
                var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
                // The toolbar layout may be absent, in which case no support action bar is set.
                if (toolbar != null)
                {
                    SetSupportActionBar(toolbar);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Request codes 1 and 2 both go to the Google Drive handler, which gets the code
                // to tell them apart; 3 goes to the web view file chooser; anything else is
                // ignored after the base class sees it.
                switch (requestCode)
                {
                    // 1. Google Drive connection resolution result
                    case 1:
                    case 2:
                        CloudBackupService_Android.HandleGoogleDriveResolutionResult(requestCode, resultCode, data);
                        break;
                    // 3. Attachments
                    case 3:
                        CustomWebChromeClient.HandleResult(requestCode, resultCode, data);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override void OnBackPressed()
        {
            // Open popups get the back press first; the callback only runs when no popup consumed
            // it.
            Popup.SendBackPressed(HandleOnBackPressed);
        }
		
		// async void: exceptions past the first await cannot reach the caller, so everything is
		// caught and logged here.
		private async void HandleOnBackPressed()
        {
            try
            {
                INavigationProperties pageToNavigateOn = AppNavigation.CurrentPage as INavigationProperties;

                if (pageToNavigateOn != null)
                {
                    // A page that forbids going back sends the app to the background instead of
                    // closing the activity.
                    if (!pageToNavigateOn.CanNavigateBack)
                    {
                        MoveTaskToBack(false);
                        return;
                    }
                }
                else
                {
                    NavigationPage navigationPage = AppNavigation.GetRootNavigationPage();

                    if (navigationPage?.Navigation?.ModalStack != null &&
                          !navigationPage.Navigation.ModalStack.Any())

                    {
                        // With no modals open and only the root page on the stack, or just past
                        // the startup view, going back would leave the app, so it is backgrounded
                        // instead.
                        if ((navigationPage?.Navigation?.NavigationStack?.Count == 1 ||
                            AppNavigation.PreviousPage is StartupView))
                        {
                            MoveTaskToBack(false);
                            return;
                        }
                    }
                }

                // Custom pages handle back themselves; other pages fall back to the default
                // activity behaviour.
                if (AppNavigation.CurrentPage is CustomContentPage contentPage)
                {
                    await contentPage.OnBack();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnPause()
        {
            try
            {
                IsRunning = false;
                base.OnPause();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnStart()
        {
            try
            {
                IsRunning = true;
                // Foreground is published before the base call, and Background in OnStop likewise,
                // so subscribers see state changes in start/stop order.
                Messenger.Publish(new ApplicationStateChangedMessage(this, ApplicationState.Foreground));
                base.OnStart();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                // The auth platform is resumed before the base call and before any incoming link
                // is processed.
                PRIBEZA.App.Auth.Droid.Platform.OnResume();
                IsRunning = true;

                base.OnResume();

                // when coming back to this app, handles the uri parameter
                Android.Net.Uri uri = Intent.Data;
                // Clearing the data after handling stops a later resume from importing or
                // navigating to the same link twice.
                if (uri != null)
                {
                    // handle any importing as part of this open call first
                    HandleImportFromResume(uri);

                    // then clear so we don't handle it again if coming back into the app
                    Intent.SetData(null);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Checks the current android Uri to see if there is a file to import for the application.
        /// </summary>
        /// <returns>A <see cref="Task"/></returns>
        private async Task HandleImportFromLaunch()
        {
            // Note: Only use this method for import if app is currently not running and being launched brand new.
            // For import when the app is in background but re-opened, check for the resume instead.

            // check if we have incoming android uri data to import
            if (Intent.Data != null)
            {
                // The second item says whether the source is a temporary copy that can be moved
                // rather than copied; an empty path means nothing to import.
                var importDatabasePathTuple = await GetImportDatabaseFile(Intent.Data, false);
                bool moveSource = importDatabasePathTuple.Item2;
                string importDatabasePath = importDatabasePathTuple.Item1;

                // The import is queued rather than run, since startup actions run once the app
                // finishes booting.
                if (!string.IsNullOrEmpty(importDatabasePath))
                {
                    // queue the import of the database on the startup manager
                    // so when we boot the app it'll run automatically
                    StartupManager.QueueImportDatabaseAction(importDatabasePath, moveSource);

                    // prevents handling the same file twice in case the app is re-opened from background
                    Intent.SetData(null);
                }
            }
        }

        /// <summary>
        /// Checks the current android Uri to see if there is a file to import for the application.
        /// Also checks for a custom uri scheme to e.g navigate to a certain page in the app.
        /// </summary>
        /// <returns>A <see cref="Task"/></returns>
        private async Task HandleImportFromResume(Android.Net.Uri uri)
        {
            var importDatabasePathTuple = await GetImportDatabaseFile(uri, false);
            bool moveSource = importDatabasePathTuple.Item2;
            string importDatabasePath = importDatabasePathTuple.Item1;

            // if we are not on the startup page, we should navigate back to it first, then process the import path
            if (!string.IsNullOrEmpty(importDatabasePath) && AppNavigation.CurrentPage.GetType() != typeof(StartupView))
            {
                // queue the import of the database on the startup manager
                // so when we take the user to the startup page, after that the import will trigger handling the import
                // then, after all startup tasks finish, will take the user to the page the data is ready for and showing the notification.
                // prevents handling the same file twice in case the app is re-opened from background
                // NOTE: This needs to be done first so that if we reach the startup page when pop to root below is called
                // then we can be assured the import action will be included in the startup actions.
                Intent.SetData(null);

                // navigate back to startup page and queue the database import,
                // then process all startup actions
                await AppNavigation.PopToRootPage();
                StartupManager.QueueImportDatabaseAction(importDatabasePath, moveSource);
            }
            else if (!string.IsNullOrEmpty(importDatabasePath))
            {
                // already on the startup page, so just queue the import for the startup actions below
                StartupManager.QueueImportDatabaseAction(importDatabasePath, moveSource);
            }
            else
            {
                // Runs when there is no import; for a link that is not an import this is deep
                // link navigation.
                HandleLaunchFromUri(uri);
            }

            // if we did queue up import database, process those actions
            if (StartupManager.HasStartupItemToAction && !string.IsNullOrEmpty(importDatabasePath))
            {
                // The security provider check is queued again with the import so they run together
                // in this batch.
                StartupManager.QueueGoogleSecurityProviderCheckAction();
                await PRIBEZA.App.Utilities.StartupUtility.ExecuteStartupActions();
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                IsRunning = false;
                base.OnDestroy();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnStop()
        {
            try
            {
                IsRunning = false;
                Messenger.Publish(new ApplicationStateChangedMessage(this, ApplicationState.Background));
                base.OnStop();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Every listener sees every result; each is expected to ignore request codes it did
            // not start.
            PRIBEZA.App.Auth.Droid.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PRIBEZA.App.Session.Droid.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionService_Android.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // async void so it can be called from resume without awaiting; errors are logged, not
        // raised.
        private async void HandleLaunchFromUri(Android.Net.Uri uri)
        {
            try
            {
                // when we don't receive an Uri, always navigate back to the root page
                if (uri == null)
                {
                    await AppNavigation.PopToRootPage();
                    return;
                }

                // A non-app scheme does nothing here.
                var inputUri = new System.Uri(uri.ToString());

                // handle navigation if we have a custom uri
                if (inputUri.IsAppUriScheme())
                {
                    await AppNavigation.NavigateToFromPribezaSchemeUri(inputUri);
                    return;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private async Task<Tuple<string, bool>> GetImportDatabaseFile(Android.Net.Uri uri, bool fileForFileCopy = false)
        {
            var inputUri = new System.Uri(uri.ToString());
            bool moveSource = false;

            // if file scheme, use it directly
            if (uri.Scheme.StartsWithIgnoreCase("file"))
            {
                // files inside the app's own data directory are never imported from outside
                if (IsInAppDataDirectory(inputUri.LocalPath))
                {
                    return new Tuple<string, bool>(string.Empty, moveSource);
                }
                return new Tuple<string, bool>(inputUri.LocalPath, moveSource);
            }
            // when using document providers like the local downloads on Android
            // we may receive content uri's, rather than proper file uri's
            else if (uri.Scheme.StartsWithIgnoreCase("content"))
            {
                // first, locate the file name of the incoming file,
                // by checking the actual display name instead of the path
                // which may i.e end with document/2642 without file extension.
                string fileName = AndroidUtilities.GetContentName(this, uri);

                // fallback in case we can't find a name from the uri
                if (fileName == null)
                {
                    fileName = Path.GetFileName(inputUri.LocalPath);
                    if (fileName.IsNullOrEmpty())
                    {
                        return new Tuple<string, bool>(string.Empty, moveSource);
                    }
                }
                var fileImportUtilities = new FileImportUtilities(ImportSource.Google_Drive);
                // now we have the file name and extension, check if it's supported for backup copy or conversion
                if (!fileImportUtilities.IsSupportedFile(fileName))
                {
                    return new Tuple<string, bool>(string.Empty, moveSource);
                }

                // Next, check if we have a local file, or if this is a cloud provider like OneDrive or GoogleDrive
                bool isLocalFile = File.Exists(inputUri.LocalPath) && !IsInAppDataDirectory(inputUri.LocalPath);
                // Content that has no readable local path, or whose path is inside the app's data
                // directory, is copied to a temp file named with a new GUID plus the original
                // extension, e.g. "3f2a…-….db".
                if (!isLocalFile)
                {
                    string extension = Path.GetExtension(fileName);

                    // Then, different document sources can give us more than just file paths
                    // As a workaround for now just copy over to a temp file and then use that path for opening.
                    string guid = System.Guid.NewGuid().ToString() + extension;

                    //check if the filename is rooted, return empty string if so
                    if (Path.IsPathRooted(guid))
                    {
                        return new Tuple<string, bool>(string.Empty, moveSource);
                    }

                    string tempFolder = PRIBEZA.App.Utilities.ServiceUtilities.FileSystem.TempPath;
                    var tempFileLocal = Path.Combine(tempFolder, guid);
                    // this will throw an exception if the download fails if not successful
                    // an exception at this point will be caught in the calling code and continue on as if nothing was passed in
                    bool result = await AndroidUtilities.CopyDataFromContentUriToFile(this, uri, tempFileLocal);
                    // The temp copy belongs to the importer, so it may be moved instead of copied.
                    moveSource = true;
                    return new Tuple<string, bool>(tempFileLocal, moveSource);
                }

                // if we've got a local file uri, just open it as is using it's local path
                return new Tuple<string, bool>(inputUri.LocalPath, moveSource);

            }
            else
            {
                return new Tuple<string, bool>(string.Empty, moveSource);
            }
        }

        private bool IsInAppDataDirectory(string path)
        {
            // Both paths are made canonical so "..", symlinks and similar forms cannot get past
            // the prefix check; the separator suffix keeps a sibling such as "/data/app2" from
            // matching "/data/app".
            string dataDir = new Java.IO.File(ApplicationInfo.DataDir).CanonicalPath;
            string target = new Java.IO.File(path).CanonicalPath;
            return target == dataDir || target.StartsWith(dataDir + Java.IO.File.Separator, StringComparison.Ordinal);
        }

        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            // Intents the auth platform consumes are not stored, so OnResume does not treat them
            // as imports or links.
            if (PRIBEZA.App.Auth.Droid.Platform.OnNewIntent(intent))
              return;
            
            // Replacing Intent lets OnResume read the new data, since it only looks at
            // Intent.Data.
            Intent = intent;
        }

    }
}
