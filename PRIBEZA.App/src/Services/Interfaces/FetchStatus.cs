namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Outcome of fetching data from a service
    /// </summary>
    public enum FetchStatus
    {
        /// <summary>
        /// Success is 0, so an unset status reads as Success.
        /// </summary>
        Success,
        Unchanged,
        Offline,
        Failed
    }
}
