namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// Shows the platform's loading overlay.
    /// </summary>
    internal static class DialogUtilities
    {
        /// <summary>
        /// Shows the overlay, with the wait notice when displayLoadingText is true, else the spinner alone.
        /// </summary>
        internal static void ShowLoadingOverlay(bool displayLoadingText)
        {
            ServiceUtilities.Dialog.ShowLoadingOverlay(displayLoadingText ? "Don't close the app, this can take a while..." : null);
        }
    }
}
