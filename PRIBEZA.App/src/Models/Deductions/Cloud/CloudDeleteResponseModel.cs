namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The outcome of deleting a backup.
    /// </summary>
    public class CloudDeleteResponseModel : CloudResponseModel
    {
        /// <summary>
        /// The backup deleted.
        /// </summary>
        public CloudBackupModel Backup { get; set; }
    }
}
