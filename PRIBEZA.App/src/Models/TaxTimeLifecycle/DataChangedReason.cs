namespace PRIBEZA.App.Models.TaxTimeLifecycle
{
    /// <summary>
    /// Indicates the cause of a Tax Time Lifecycle data changed event
    /// </summary>
    public enum DataChangedReason
    {
        /// <summary>
        /// DataInitialised is 0, so an unset reason reads as initialisation.
        /// </summary>
        DataInitialised,
        DataRefreshed
    }
}
