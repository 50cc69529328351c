namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The outcome of a download.
    /// </summary>
    public class CloudDownloadResponseModel : CloudResponseModel
    {
        /// <summary>
        /// The path of the downloaded file on the device.
        /// </summary>
        public string FilePath { get; set; }
    }
}
