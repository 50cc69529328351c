using PRIBEZA.App.Contracts;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Reads the flags of data initialisation options.
    /// </summary>
    public static class DataInitialisationOptionsExtensions
    {
        /// <summary>
        /// Whether the network checks are to be skipped.
        /// </summary>
        public static bool SkipNetworkChecks(this DataInitialisationOptions options)
        {
            return (options & DataInitialisationOptions.SkipNetworkChecks) == DataInitialisationOptions.SkipNetworkChecks;
        }
    }
    #endregion
}
