/*
 * Drives the backup screen. InitialiseDataAsync asks the cloud backup service whether a drive is
 * connected and, if so, queries its backups and turns each one into a list row; tapping a row
 * restores that backup and then reloads the screen. The file and cloud commands run their export
 * or upload under a loading overlay and clear scheduled backup notifications on success. On
 * failure they show message MSG0038. A successful upload opens the success page with a callback
 * that marks this view model's data stale.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Cloud;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare
{
    /// <summary>
    /// Backing up the records: to a file to share or keep, or to the connected cloud drive, whose
    /// backups are listed to restore from.
    /// </summary>
    public class BackupViewModel : BaseViewModel<BackupViewModel>
    {
        private bool _isCloudConnected;
        private ObservableCollection<ListItemTemplateModel> _listItems = new ObservableCollection<ListItemTemplateModel>();

        public BackupViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #region Properties

        /// <summary>
        /// The name of the cloud drive.
        /// </summary>
        public string ProviderName => ServiceUtilities.CloudBackupService.ProviderName;

        /// <summary>
        /// Setting a changed value also raises change for IsCloudNotConnected, which is derived
        /// from this property and has no setter; without it, bindings to the negated property would
        /// keep the old value.
        /// </summary>
        public bool IsCloudConnected
        {
            get => _isCloudConnected;
            set
            {
                if (SetProperty(ref _isCloudConnected, value))
                {
                    TriggerPropertyChanged(nameof(IsCloudNotConnected));
                }
            }
        }

        /// <summary>
        /// Always the inverse of IsCloudConnected; its change notification comes only from that
        /// property's setter.
        /// </summary>
        public bool IsCloudNotConnected => !IsCloudConnected;

        /// <summary>
        /// The backups in the cloud drive, newest first; tapping one restores it.
        /// </summary>
        public ObservableCollection<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set => SetProperty(ref _listItems, value);
        }

        #endregion

        #region Commands

        public ICommand BackupToFileCommand => new Command(async () => await BackupToFile());

        public ICommand ConnectCommand => new Command(async () => await AppNavigation.PushModal(new CloudGuideView()));

        public ICommand BackupToCloudCommand => new Command(async () => await BackupToCloud());

        #endregion

        /// <summary>
        /// Reads the cloud drive's connection and its backups.
        /// </summary>
        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                // The connection state is stored first, and the query below is skipped, leaving
                // null, when no drive is connected.
                IsCloudConnected = await ServiceUtilities.CloudBackupService.IsConnected();
                var query = IsCloudConnected ? await CloudBackupManager.Query() : null;
                // A skipped query or a non-success response yields an empty list rather than an
                // error, so both cases show no rows. Each title drops the extension from the
                // record name, e.g. records.zip shows as "Backup: records".
                ListItems = new ObservableCollection<ListItemTemplateModel>((query?.ResponseType == ResponseType.Success ? query.Backups : Enumerable.Empty<CloudBackupModel>())
                    .Select(x => new ListItemTemplateModel
                    {
                        Title = "Backup: " + System.IO.Path.GetFileNameWithoutExtension(x.RecordName),
                        Description = "File size " + x.FileSize.ToFileSize(),
                        Tapped = async () => await Restore(x)
                    }));
                // DataStale is cleared only on this success path; after an exception it keeps its
                // previous value.
                DataStale = false;
                return true;
            }
            catch (Exception ex)
            {
                // Errors are only logged, with no dialog; returning false tells the caller that
                // loading failed.
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
            finally
            {
                // The progress overlay is hidden on every path, including after an exception.
                await ServiceUtilities.Dialog.HideProgressOverlay();
            }
        }

        /// <summary>
        /// Makes the backup file, with the photos, and opens it to share or keep.
        /// </summary>
        private async Task BackupToFile()
        {
            // The task is started before the overlay so that the overlay waits on the same task;
            // awaiting it again below reads its result without running the export a second time.
            var exportTask = ExportManager.Export(AnalyticsContext, AppText.Backup, true);
            await ServiceUtilities.Dialog.ShowLoadingOverlay(exportTask, AppText.PreparingRecords);
            if (await exportTask)
            {
                await NotificationManager.ClearScheduledBackupNotifications();
            }
            else
            {
                // A false export result shows the same MSG0038 dialog that a failed cloud upload
                // shows.
                await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0038.GetMessage(), true);
            }
        }

        /// <summary>
        /// Uploads a backup to the cloud drive, then shows the other backups to delete.
        /// </summary>
        private async Task BackupToCloud()
        {
            try
            {
                var backupTask = CloudBackupManager.Backup();
                await ServiceUtilities.Dialog.ShowLoadingOverlay(backupTask, AppText.PreparingRecords);
                var response = await backupTask;
                // A null response and any non-success type both fall through to the error dialog
                // at the end.
                if (response?.ResponseType == ResponseType.Success)
                {
                    await NotificationManager.ClearScheduledBackupNotifications();
                    // The success page gets a callback that sets DataStale, so this screen is
                    // flagged stale whenever that page calls it.
                    await AppNavigation.PushPage(new BackupSuccessView(response, () => DataStale = true));
                    // Returning here skips the error dialog; every other path, including an
                    // exception, reaches it.
                    return;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0038.GetMessage(), true);
        }

        private async Task Restore(CloudBackupModel backup)
        {
            // The list is rebuilt only when the restore reports success; a failed restore leaves
            // the rows as they were.
            if (await CloudBackupManager.Restore(backup))
            {
                await InitialiseDataAsync();
            }
        }
    }
}
