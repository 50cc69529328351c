using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The backups found in the cloud.
    /// </summary>
    public class CloudQueryResponseModel : CloudResponseModel
    {
        /// <summary>
        /// The backups, newest first.
        /// </summary>
        public List<CloudBackupModel> Backups { get; set; } = new List<CloudBackupModel>();
    }
}
