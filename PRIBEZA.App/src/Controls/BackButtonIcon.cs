namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// Sets the back button icon.
    /// </summary>
    public enum BackButtonIcon
    {
        /// <summary>
        /// On iOS the back button will be set to a back arrow. On anything other than iOS, it will be set to a close icon.
        /// </summary>
        Auto,

        /// <summary>
        /// The back arrow is intended for screens that are part of a linear flow and require the user to pass through it.
        /// </summary>
        BackArrow,

        /// <summary>
        /// A chevron left icon.
        /// </summary>
        ChevronLeft,

        /// <summary>
        /// The close icon is intended for screens that link off the main flow elsewhere.
        /// </summary>
        Close,
        /// <summary>
        /// Auto, not None, is the zero value, so an unset field gets the platform-based choice.
        /// </summary>
        None
    }
}
