/*
 * Backs the screen shown after a cloud backup upload succeeds. Initialisation queries the cloud
 * backup store and lists the other backups, leaving out the one just uploaded, as checklist items.
 * The deletion area is shown only when that list has items. The continue command runs the caller's
 * data-changed handler and pops the page. The delete command asks the user to confirm, deletes the
 * checked backups behind a loading overlay, sends an analytics event for the ones that succeeded,
 * then navigates back. IsBusy and DataStale make a load that overlaps a running one, or finds
 * nothing stale, return false without work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Models.Deductions.Cloud;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare
{
    public class BackupSuccessViewModel : BaseViewModel<BackupSuccessViewModel>
    {
        #region Fields
        /// <summary>
        /// Only its Backup.RecordName is read, to keep the new backup out of the deletable list.
        /// </summary>
        protected CloudUploadResponseModel _cloudUploadResponse;
        /// <summary>
        /// Called before every back navigation; a null handler is skipped.
        /// </summary>
        private readonly Action _dataChangedCompletionHandler;

        private ObservableCollection<ChecklistItem<CloudBackupModel>> _listItems = new ObservableCollection<ChecklistItem<CloudBackupModel>>();
        private bool _isBackupDeletionShown;

        private ICommand _continueCommand;
        private ICommand _deleteCommand;
        #endregion

        #region Properties

        public ObservableCollection<ChecklistItem<CloudBackupModel>> ListItems
        {
            get => _listItems;
            set
            {
                if (_listItems != value)
                {
                    _listItems = value;
                    TriggerPropertyChanged(nameof(ListItems));
                }
            }
        }

        public bool IsBackupDeletionShown
        {
            get => _isBackupDeletionShown;
            set
            {
                if (_isBackupDeletionShown != value)
                {
                    _isBackupDeletionShown = value;
                    TriggerPropertyChanged(nameof(IsBackupDeletionShown));
                }
            }
        }

        public ICommand ContinueCommand
        {
            get => _continueCommand;
            set
            {
                if (_continueCommand != value)
                {
                    _continueCommand = value;
                    TriggerPropertyChanged(nameof(ContinueCommand));
                }
            }
        }

        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                if (_deleteCommand != value)
                {
                    _deleteCommand = value;
                    TriggerPropertyChanged(nameof(DeleteCommand));
                }
            }
        }
        #endregion

        #region Constructors
        public BackupSuccessViewModel(Func<AnalyticsContext> analyticsContext, CloudUploadResponseModel cloudUploadResponse, Action dataChangedCompletionHandler) : base(analyticsContext)
        {
            _cloudUploadResponse = cloudUploadResponse;
            _dataChangedCompletionHandler = dataChangedCompletionHandler;

            // The command does not await these async lambdas, so each handler catches and logs its
            // own exceptions.
            ContinueCommand = new Command(async () => await HandleBackNavigation());
            DeleteCommand = new Command(async () => await HandleDeleteBackups());
        }
        #endregion

        #region Data Methods
        /// <summary>
        /// Returns true only when a load actually ran; it returns false when busy, when nothing is
        /// stale, or on an exception.
        /// </summary>
        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            if (IsBusy)
            {
                return false;
            }
            try
            {
                IsBusy = true;
                // This check comes after IsBusy is set, so the finally block still clears IsBusy
                // and hides the progress overlay on this early return.
                if (DataStale == false)
                {
                    return false;
                }

                using var logger = new PerfTimerLogger(nameof(InitialiseDataAsync));

                ObservableCollection<ChecklistItem<CloudBackupModel>> backupItems = await GetBackupListItems();

                // ListItems is cleared and filled in place; the collection tells the list of each
                // change.
                ListItems.Clear();
                foreach (var item in backupItems)
                {
                    // The backup just uploaded is matched by record name and skipped, so it can't
                    // be picked for deletion here.
                    if (item.Value.RecordName != _cloudUploadResponse.Backup.RecordName) {
                        ListItems.Add(item);
                    }
                }

                // If the query returns only the new backup, the list is empty and the deletion
                // area stays hidden.
                IsBackupDeletionShown = ListItems.Any();

                // Set only after a full load; after an exception DataStale keeps its value, so a
                // later call loads again.
                DataStale = false;
                return true;


            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
            finally
            {
                IsBusy = false;
                await Dialog.HideProgressOverlay();
            }
        }

        /// <summary>
        /// The handler runs before the pop; if the handler throws, the error is logged and the page
        /// is not popped.
        /// </summary>
        public async Task HandleBackNavigation() {
            try {
                _dataChangedCompletionHandler?.Invoke();

                await AppNavigation.PopCurrentPage();
            } catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Returns an empty collection when not connected, when the query fails, when it has no
        /// backups, or on any exception, so callers can't tell these cases apart.
        /// </summary>
        private async Task<ObservableCollection<ChecklistItem<CloudBackupModel>>> GetBackupListItems() {
            try {
                ObservableCollection<ChecklistItem<CloudBackupModel>> backupListItems = new ObservableCollection<ChecklistItem<CloudBackupModel>>();

                if (await CloudBackupService.IsConnected()) {
                    CloudQueryResponseModel cloudQueryResponse = await CloudBackupManager.Query();

                    if (cloudQueryResponse.ResponseType == ResponseType.Success && cloudQueryResponse.Backups != null && cloudQueryResponse.Backups.Any()) {
                        cloudQueryResponse.Backups.ForEach(x => {
                            backupListItems.Add(new ChecklistItem<CloudBackupModel>()
                            {
                                Title = "Backup: " + System.IO.Path.GetFileNameWithoutExtension(x.RecordName),
                                Description = "File size " + x.FileSize.ToFileSize(),
                                Value = x
                            });
                        });
                    }
                }

                return backupListItems;
            } 
            catch (Exception ex) {
                ServiceUtilities.Logging.LogError(ex);
                return new ObservableCollection<ChecklistItem<CloudBackupModel>>();
            }
        }

        private async Task<bool> HandleDeleteBackups()
        {
            try {
                // Only backups the user has checked are deleted.
                List<CloudBackupModel> backups = ListItems.Where(x => x.Checked).Select(x => x.Value).ToList();

                if (backups.Any()) {
                    // If the user cancels, this returns false and the page stays open.
                    if (!await Dialog.ShowMessageDialog(MessageResources.MSG0150.GetMessage(null, ParamsUtilities.ToArray(CloudBackupService.ProviderName)), true)) {
                        return false;
                    }

                    // The delete task is started first, so the overlay can be given it to follow.
                    Task<List<CloudDeleteResponseModel>> task = CloudBackupManager.DeleteBackups(backups);

                    // The text is picked by count: two or more backups use the plural message.
                    Task loadingOverlay = Dialog.ShowLoadingOverlay(task, backups.Count > 1 ? AppText.DeletingBackups : AppText.DeletingBackup);

                    List<CloudDeleteResponseModel> responses = await task;

                    // Send Analytic Event
                    if (responses.Any(x => x.ResponseType == ResponseType.Success))
                    {
                        AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.BackupDelete, new Dictionary<ParameterName, object>()
                        {
                            { ParameterName.Type, "Cloud Backup" },
                            { ParameterName.Count, responses.Count(x => x.ResponseType == ResponseType.Success) }
                        });
                    }
                    // The overlay is awaited before leaving the page. The manager's handling of
                    // the responses gives the returned result.
                    await loadingOverlay;
                    await HandleBackNavigation();
                    return await CloudBackupManager.HandleCloudDeleteResponses(responses);
                }

                // With nothing checked, delete acts like continue and returns false.
                await HandleBackNavigation();
                return false;
            } catch (Exception e) {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
        }

        #endregion
    }
}
