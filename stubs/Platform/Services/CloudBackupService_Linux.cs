// Stands in for PRIBEZA.App.Droid's CloudBackupService_Android (Google Drive): the drive is the
// "cloud" folder under the data folder; connecting creates it.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Cloud;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Backups kept in a folder.
    /// </summary>
    public class CloudBackupService_Linux : ICloudBackupService
    {
        public string ProviderName => "Google Drive";

        public string CloudBackupPath => Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "cloud");

        /// <summary>
        /// Gives the local user's login name, where the Google Drive service would name the
        /// signed-in Google account.
        /// </summary>
        public string GetAccountName() => Environment.UserName;

        public bool HasConnected() => Directory.Exists(CloudBackupPath);

        public Task<bool> IsConnected() => Task.FromResult(HasConnected());

        public Task<bool> IsRestricted() => Task.FromResult(false);

        public Task<CloudConnectionResponseModel> Connect()
        {
            Directory.CreateDirectory(CloudBackupPath);
            // Connecting always succeeds here, with no Google sign-in or consent step.
            return Task.FromResult(new CloudConnectionResponseModel { ResponseType = ResponseType.Success });
        }

        public Task Disconnect()
        {
            if (HasConnected())
            {
                Directory.Delete(CloudBackupPath, true);
            }
            return Task.CompletedTask;
        }

        public Task<CloudUploadResponseModel> UploadBackup(CloudUploadRequestModel request, IProgress<DownloadProgress> progessReporter = null)
        {
            if (!HasConnected())
            {
                return Task.FromResult(new CloudUploadResponseModel { ResponseType = ResponseType.Failed, ResponseReason = ResponseReason.NotAuthenticated });
            }
            var path = Path.Combine(CloudBackupPath, Path.GetFileName(request.FilePath));
            File.Copy(request.FilePath, path, true);
            progessReporter?.Report(new DownloadProgress(Path.GetFileName(path), 1f));
            return Task.FromResult(new CloudUploadResponseModel { ResponseType = ResponseType.Success, Backup = Backup(path) });
        }

        /// <summary>
        /// Copies the backup to the cache folder and returns the copy's path.
        /// </summary>
        public Task<CloudDownloadResponseModel> DownloadBackup(CloudBackupModel backup, IProgress<DownloadProgress> progessReporter = null)
        {
            var source = Path.Combine(CloudBackupPath, backup.RecordName);
            if (!File.Exists(source))
            {
                return Task.FromResult(new CloudDownloadResponseModel { ResponseType = ResponseType.Failed, ResponseReason = ResponseReason.NotFound });
            }
            var path = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, backup.RecordName);
            File.Copy(source, path, true);
            progessReporter?.Report(new DownloadProgress(backup.RecordName, 1f));
            return Task.FromResult(new CloudDownloadResponseModel { ResponseType = ResponseType.Success, FilePath = path });
        }

        public Task<CloudQueryResponseModel> QueryBackups() => Task.FromResult(HasConnected()
            ? new CloudQueryResponseModel { ResponseType = ResponseType.Success, Backups = Directory.GetFiles(CloudBackupPath).Select(Backup).ToList() }
            : new CloudQueryResponseModel { ResponseType = ResponseType.Failed, ResponseReason = ResponseReason.NotAuthenticated });

        public Task<CloudDeleteResponseModel> DeleteBackup(CloudBackupModel backup)
        {
            var path = Path.Combine(CloudBackupPath, backup.RecordName);
            if (!File.Exists(path))
            {
                return Task.FromResult(new CloudDeleteResponseModel { ResponseType = ResponseType.Failed, ResponseReason = ResponseReason.NotFound, Backup = backup });
            }
            File.Delete(path);
            return Task.FromResult(new CloudDeleteResponseModel { ResponseType = ResponseType.Success, Backup = backup });
        }

        private static CloudBackupModel Backup(string path) => new CloudBackupModel { RecordName = Path.GetFileName(path), FileSize = new FileInfo(path).Length };
    }
}
