namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The outcome of a cloud backup call.
    /// </summary>
    public class CloudResponseModel
    {
        /// <summary>
        /// Whether the call succeeded, was cancelled or failed.
        /// </summary>
        public ResponseType ResponseType { get; set; }

        /// <summary>
        /// Why the call did not succeed.
        /// </summary>
        public ResponseReason ResponseReason { get; set; }
    }
}
