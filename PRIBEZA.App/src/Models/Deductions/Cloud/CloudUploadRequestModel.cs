namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// A backup file to upload.
    /// </summary>
    public class CloudUploadRequestModel
    {
        /// <summary>
        /// The path of the file on the device.
        /// </summary>
        public string FilePath { get; set; }
    }
}
