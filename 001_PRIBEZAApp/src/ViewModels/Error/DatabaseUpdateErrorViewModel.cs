using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Error
{
    /// <summary>
    /// Shown when a database update fails. The user can back up records first or skip straight to
    /// the dashboard.
    /// </summary>
    public class DatabaseUpdateErrorViewModel : BaseViewModel<DatabaseUpdateErrorViewModel>
    {
        private FormattedString _errorDescription;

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
                return new Command(ContinueStartup);
            }
        }
        
        public DatabaseUpdateErrorViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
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
                        // Assigned before the export starts, so it is already set while the export
                        // runs. It switches to the main thread because it navigates.
                        ContinueAfterBackup = () =>
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                ContinueStartup();
                            });
                        };

                        // Started first so the overlay can follow the export task. Both tasks are
                        // awaited, so the overlay has closed before any message appears.
                        var exportTask = ExportManager.Export(AnalyticsContext, AppText.Backup, false); 
                        var overlayTask = Dialog.ShowLoadingOverlay(exportTask, AppText.PreparingRecords);
                        var result = await exportTask;
                        await  overlayTask;

                        // A false result shows MSG0038 and stays on this page.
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
                        // Exceptions are only logged; the user stays on this page.
                        Logging.LogError(ex);
                    }
                });
            }
        }

        private async void ContinueStartup()
        {
            // Back on the startup page, the startup actions run on past the failed upgrade: system
            // messages, then onboarding or the dashboard.
            StartupManager.HasActionedStartup = false;
            await AppNavigation.PopCurrentPage();
        }
    }
}
