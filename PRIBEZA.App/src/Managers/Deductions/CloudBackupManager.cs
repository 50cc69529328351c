using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models.Deductions.Cloud;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// The user's backups in the connected cloud folder.
    /// </summary>
    public static class CloudBackupManager
    {
        /// <summary>
        /// Offers to restore the latest backup in the connected cloud folder. True when the records
        /// were replaced by it; false with no connection, no backup, or when the user declines.
        /// </summary>
        public static async Task<bool> PromptToRestore()
        {
            var cloud = ServiceUtilities.CloudBackupService;
            if (cloud == null || !cloud.HasConnected())
            {
                return false;
            }

            var query = await Query();
            var latest = query?.ResponseType == ResponseType.Success ? query.Backups.FirstOrDefault() : null;
            return latest != null && await Restore(latest);
        }

        /// <summary>
        /// Makes a backup of the records and photos under a name of the current time and uploads it
        /// to the cloud folder.
        /// </summary>
        public static async Task<CloudUploadResponseModel> Backup()
        {
            var backupPath = await Task.Run(() => ExportManager.CreateBackup(true));
            try
            {
                return await ServiceUtilities.CloudBackupService.UploadBackup(new CloudUploadRequestModel { FilePath = backupPath });
            }
            finally
            {
                ServiceUtilities.FileSystem.FileDelete(backupPath);
            }
        }

        /// <summary>
        /// The backups in the cloud folder, newest first.
        /// </summary>
        public static async Task<CloudQueryResponseModel> Query()
        {
            var response = await ServiceUtilities.CloudBackupService.QueryBackups();
            response.Backups = response.Backups?.OrderByDescending(x => x.RecordName).ToList() ?? new List<CloudBackupModel>();
            return response;
        }

        /// <summary>
        /// Downloads the backup and, once the user agrees, replaces the records with it. True when
        /// the records were replaced.
        /// </summary>
        public static async Task<bool> Restore(CloudBackupModel backup)
        {
            var download = await ServiceUtilities.CloudBackupService.DownloadBackup(backup);
            if (download?.ResponseType != ResponseType.Success)
            {
                await new FileImportUtilities(ImportSource.Cloud).HandleImportResult(FileImportUtilities.ImportResult.ImportFailed);
                return false;
            }

            return await new FileImportUtilities(ImportSource.Cloud).ImportFromBackup(download.FilePath, true);
        }

        /// <summary>
        /// Deletes each backup, one after another, and returns the outcome of each.
        /// </summary>
        public static async Task<List<CloudDeleteResponseModel>> DeleteBackups(List<CloudBackupModel> backups)
        {
            var responses = new List<CloudDeleteResponseModel>();
            foreach (var backup in backups)
            {
                responses.Add(await ServiceUtilities.CloudBackupService.DeleteBackup(backup));
            }

            return responses;
        }

        /// <summary>
        /// Tells the user when a backup could not be deleted. True when every backup was deleted.
        /// </summary>
        public static async Task<bool> HandleCloudDeleteResponses(List<CloudDeleteResponseModel> responses)
        {
            var failed = responses.Where(x => x.ResponseType != ResponseType.Success).ToList();
            if (failed.Any())
            {
                await ServiceUtilities.Dialog.ShowMessageDialog("Some backups were not deleted", string.Join(Environment.NewLine, failed.Select(x => x.Backup?.RecordName)), AppText.Continue);
                return false;
            }

            return true;
        }
    }
}
