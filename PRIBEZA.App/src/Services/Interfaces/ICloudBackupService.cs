using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Cloud;
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// A generic interface for interacting with Cloud Backup services
    /// </summary>
    public interface ICloudBackupService
    {
        /// <summary>
        /// Name of the cloud backup provider 
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Name of the account associated with the cloud backup (e.g. AppleId/GoogleId/Email Address)
        /// </summary>
        /// <returns>The account identifiable name.</returns>
        string GetAccountName();

        /// <summary>
        /// Path of the backup residing on the cloud
        /// </summary>
        string CloudBackupPath { get; }

        /// <summary>
        /// Provides indication that the common library has connected to the backup service
        /// during its lifecycle
        /// </summary>
        bool HasConnected();

        /// <summary>
        /// Checks whether the device/user is connected to the provider and has the necessary rights to interact with/on it.
        /// </summary>
        Task<bool> IsConnected();

        /// <summary>
        /// Checks whether the device/user has restricted the common library from accessing the provider
        /// </summary>
        Task<bool> IsRestricted();

        /// <summary>
        /// Requests the operating system to authenticate with the cloud backup provider 
        /// </summary>
        /// <returns>The cloud backup connection response indicating outcome and any failure reasons</returns>
        Task<CloudConnectionResponseModel> Connect();

        /// <summary>
        /// Requests the operating system to revoke the common library from accessing the cloud backup provider
        /// </summary>
        Task Disconnect();

        /// <summary>
        /// Requests the upload of the backup to the cloud backup provider
        /// </summary>
        /// <param name="request">The instance of the backup, with sufficient information for the service to locate and store appropriately</param>
        /// <param name="progessReporter">An optional progress reporter, which, if provided, will be called to notify of the progress of the transfer</param>
        /// <returns>The cloud backup upload result, containing information regarding the outcome and any failure reason</returns>
        Task<CloudUploadResponseModel> UploadBackup(CloudUploadRequestModel request, IProgress<DownloadProgress> progessReporter = null);

        /// <summary>
        /// Requests the download of the backup from the cloud backup provider
        /// </summary>
        /// <returns>The cloud backup download result, containing information regarding the outcome and any failure reason</returns>
        /// <param name="backup">The instance of the backup, with sufficient information for the service to locate and retrieve appropriately</param>
        /// <param name="progessReporter">An optional progress reporter, which, if provided, will be called to notify of the progress of the transfer</param>
        Task<CloudDownloadResponseModel> DownloadBackup(CloudBackupModel backup, IProgress<DownloadProgress> progessReporter = null);

        /// <summary>
        /// Requests to query the cloud backup provider for information relating to available backups
        /// </summary>
        /// <returns>The cloud backup query result containing information regarding the outcome and any failure reason</returns>
        Task<CloudQueryResponseModel> QueryBackups();

        /// <summary>
        /// Requests to delete the backup from the cloud backup provider
        /// </summary>
        /// <param name="backup">The instance of the backup, with sufficient information for the service to locate and delete appropriately</param>
        /// <returns>The cloud backup delete result containing information regarding the outcome and any failure reason</returns>
        Task<CloudDeleteResponseModel> DeleteBackup(CloudBackupModel backup);
    }
}
