namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The outcome of an upload.
    /// </summary>
    public class CloudUploadResponseModel : CloudResponseModel
    {
        /// <summary>
        /// The backup made.
        /// </summary>
        public CloudBackupModel Backup { get; set; }
    }
}
