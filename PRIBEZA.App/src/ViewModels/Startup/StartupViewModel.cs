/*
 * Runs the startup sequence behind the loading screen, then hands over to onboarding or the
 * dashboard. ExecuteStartupActions starts the remote configuration fetch, runs a security-provider
 * check, performs any queued database import or upgrade and cleans up orphaned files once per
 * process. Finally, on the main thread, it waits for the fetch before ProcessSystemMessages
 * decides what to show. StartupManager.HasActionedStartup is reset to false on several exits: a
 * failed security check, a required app update and the final page switch.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views;
using PRIBEZA.App.Views.AppOnboarding;
using PRIBEZA.App.Views.Dashboard;
using PRIBEZA.App.Views.Error;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Startup
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class StartupViewModel : BaseViewModel<StartupViewModel>
    {
        #region Private Fields

        /// <summary>
        /// When true, onboarding is shown regardless of which onboarding screen was last displayed.
        /// </summary>
        private readonly bool _isFirstLoad;
        private Task _remoteConfigurationTask;

        #endregion

        #region Constructors

        public StartupViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext)
        {
            _isFirstLoad = isFirstLoad;
        }

        #endregion

        #region Public Properties

        private string _loadingText = AppText.StartupLoadingText;
        public string LoadingText
        {
            get => _loadingText;
            set
            {
                if (_loadingText == value) return;
                _loadingText = value;
                TriggerPropertyChanged();
            }
        }

        #endregion

        #region Public Methods

        public async Task ExecuteStartupActions()
        {
            try
            {
                // Started without awaiting, so the fetch runs while the checks and database work
                // below proceed; it is awaited only at the end. If the security check fails, the
                // task is left running unawaited.
                _remoteConfigurationTask = InitialiseRemoteConfiguration();

                if (!await StartupUtility.ExecuteGoogleSecurityProviderCheckAction())
                {
                    StartupManager.HasActionedStartup = false;
                    return;
                }
                
                // Both items are removed from the queue up front, so an upgrade that is skipped
                // after a successful import is discarded, not kept for later.
                var importDatabaseItem = StartupManager.DequeueActionItem(ActionItemType.ImportDatabase);
                var upgradeDatabaseItem = StartupManager.DequeueActionItem(ActionItemType.UpgradeDatabase);

                if (importDatabaseItem != null)
                {
                    // Import parameters are positional: index 0 is the path and index 1 the flag
                    // passed on as ImportExternalDatabaseFile's moveSource.
                    var pathToImport = (string) importDatabaseItem.Parameters[0];
                    var deleteSource = (bool) importDatabaseItem.Parameters[1];

                    // A successful import drops the queued upgrade; a declined or failed import
                    // lets it run.
                    if (await ImportExternalDatabaseFile(pathToImport, deleteSource))
                    {
                        upgradeDatabaseItem = null;
                    }
                }

                if (upgradeDatabaseItem != null)
                {
                    // The parameter array is wrapped in another array so DynamicInvoke passes it
                    // as a single argument. The delegate must return Task<bool>, or the cast
                    // throws and is logged below.
                    var upgradeDatabaseItemTask = (Task<bool>) upgradeDatabaseItem.Action.DynamicInvoke(new object[]{ upgradeDatabaseItem.Parameters });

                    LoadingText = AppText.UpdatingApp;
                    await upgradeDatabaseItemTask;

                    if (!upgradeDatabaseItemTask.Result)
                    {
                        // A failed upgrade shows the error page and ends startup here, skipping
                        // file cleanup and system messages.
                        ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () => await AppNavigation.PushPage(new DatabaseUpdateErrorView()));
                        return;
                    }
                }

                if(!App.PerformedCleanup)
                {
                    // The static flag is set before cleanup runs, so cleanup is attempted at most
                    // once per process even if it throws.
                    App.PerformedCleanup = true;
                    FileCleanupUtilities.CleanupOrphanedFiles();
                }

                ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // System messages are evaluated only after the remote configuration fetch has
                    // finished or failed; InitialiseRemoteConfiguration logs its own exceptions.
                    await _remoteConfigurationTask;
                    await ProcessSystemMessages();
                });
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public async Task InitialiseRemoteConfiguration()
        {
            try
            {
                await RemoteConfigurationManager.Initialise();
                await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Forced);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public async Task ProcessSystemMessages()
        {
            try
            {
                // ExecuteOnboardingOrSetMainPage is handed to DisplaySystemMessage as a callback;
                // this method calls it directly only when the result is null.
                var systemMessageResult =
                    await SystemMessageManager.DisplaySystemMessage(0, ExecuteOnboardingOrSetMainPage);

                switch (systemMessageResult)
                {
                    case SystemMessage.AppUpdateRequired:
                        StartupManager.HasActionedStartup = false;
                        return;
                }

                if (systemMessageResult == null)
                {
                    ExecuteOnboardingOrSetMainPage();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public void ExecuteOnboardingOrSetMainPage()
        {
            // Onboarding shows on a first load or until the current onboarding screens have been
            // seen; otherwise the dashboard opens.
            if (Settings.LastDisplayedAppOnboardingScreen == AppOnboardingScreens.Default || _isFirstLoad)
            {
                AppNavigation.MainNavigationPage = new CustomNavigationPage(new BaseAppOnboardingView(_isFirstLoad));
            }
            else
            {
                AppNavigation.MainNavigationPage = new CustomNavigationPage(new DashboardView());
            }

            Application.Current.MainPage = AppNavigation.MainNavigationPage;

            // HasActionedStartup is reset only after the root page has been swapped.
            StartupManager.HasActionedStartup = false;
        }

        public async Task<bool> ImportExternalDatabaseFile(string path, bool moveSource)
        {
            try
            {
                // The startup analytics event is sent before the user is asked, so it is recorded
                // even when the import is declined.
                AnalyticsUtilities.SendAppStartUpEvent();

                if (!await ServiceUtilities.Dialog.ShowMessageDialogOnUIThread(MessageResources.MSG0040.GetMessage()))
                {
                    // Declining the confirmation counts as a failed import, so the caller goes on
                    // to run any queued upgrade.
                    return false;
                }

                LoadingText = AppText.ImportingData;

                var fileImportUtilities = new FileImportUtilities(ImportSource.Manual);
                // The overload with a progress report imports without asking again, and returns the
                // result to handle here.
                var importResult = await fileImportUtilities.ImportFromBackup(path, moveSource, null);
                // The result is handled whatever its value. Only ImportResult.Success makes this
                // method return true, and any exception also yields false.
                await fileImportUtilities.HandleImportResult(importResult);

                return importResult == FileImportUtilities.ImportResult.Success;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return false;
        }

        #endregion
    }
}
