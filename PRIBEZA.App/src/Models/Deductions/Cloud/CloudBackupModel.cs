namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// A backup kept in the cloud.
    /// </summary>
    public class CloudBackupModel
    {
        /// <summary>
        /// The backup's file name.
        /// </summary>
        public string RecordName { get; set; }

        /// <summary>
        /// The backup's size, in bytes.
        /// </summary>
        public long FileSize { get; set; }
    }
}
