/*
 * Backs the page shown after a database update fails, with two ways to reach the dashboard. Skip
 * replaces the navigation root with a new dashboard page straight away. Backup first runs an
 * export and shows a loading overlay while it works. If the export returns true, it reaches the
 * dashboard through ContinueAfterBackup on the main thread. If the export returns false, it shows
 * an error dialog and the user stays on this page. Both paths end in SetDashboardAsRootPage, which
 * also clears the startup flag.
 */
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Dashboard;
using Microsoft.AppCenter.Crashes;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Error
{
    public class DatabaseUpdateErrorViewModel : BaseViewModel<DatabaseUpdateErrorViewModel>
    {
        private FormattedString _errorDescription;

        /// <summary>
        /// Only BackupCommand sets this, and it does so each time that command runs. It is null
        /// until the backup command first runs.
        /// </summary>
        public Action ContinueAfterBackup { get; private set; }
        public FormattedString ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                _errorDescription = value;
                TriggerPropertyChanged(nameof(ErrorDescription));
            }
        }

        public ICommand SkipCommand
        {
            get
            {
                // The getter builds a new Command on every read, and the command calls
                // SetDashboardAsRootPage with no backup.
                return new Command(SetDashboardAsRootPage);
            }
        }
        
        public DatabaseUpdateErrorViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            // The description is set once here, from message MSG0093, and is converted to
            // formatted text for the view.
            ErrorDescription = MessageResources.MSG0093.GetMessage().Description.ToFormattedString();
        }

        public ICommand BackupCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        ContinueAfterBackup = () =>
                        {
                            // This marshals the navigation to the main thread, because it can be
                            // invoked after an await has resumed elsewhere.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                SetDashboardAsRootPage();
                            });
                        };

                        var exportTask = ExportManager.Export(AnalyticsContext, AppText.Backup, false); 
                        // The overlay receives the export task itself. Both tasks are awaited, so
                        // the code goes on only after the export and the overlay call have both
                        // finished.
                        var overlayTask = Dialog.ShowLoadingOverlay(exportTask, AppText.PreparingRecords);
                        var result = await exportTask;
                        await  overlayTask;

                        // A false result shows MSG0038, and navigation does not happen.
                        if (!result)
                        {
                            await Dialog.ShowMessageDialog(MessageResources.MSG0038.GetMessage(), true);
                        }
                        else
                        {
                            ContinueAfterBackup();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged and swallowed, so the page stays open without a
                        // dialog.
                        Logging.LogError(ex);
                    }
                });
            }
        }

        private void SetDashboardAsRootPage()
        {
            AppNavigation.MainNavigationPage = new CustomNavigationPage(new DashboardView());
            Application.Current.MainPage = AppNavigation.MainNavigationPage;
            // The startup that stopped at the failed update ends here, as it does when it sets the
            // main page itself, so a later launch or import runs it again.
            StartupManager.HasActionedStartup = false;
        }
    }
}
