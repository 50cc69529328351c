namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// Backups starts at 1, so the zero default is not a valid record type.
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// The Mobile Device Backups Records specified by the Configuration.
        /// </summary>
        Backups = 1
    }

    public enum ResponseType
    {
        Success,
        Cancelled,
        Failed
    }

    public enum ResponseReason
    {
        None,
        Fatal,
        NetworkUnavailable,
        NotAuthenticated,
        NotFound,
        Restricted,
        OutOfDate,
        StorageExceeded,
        Timeout
    }
}
