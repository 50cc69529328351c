namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Specify the style of button for the Toolbar menu to know what to render
    /// </summary>
    public enum ToolbarItemType
    {
        /// <summary>
        /// Setting is the zero value, so an unassigned item type renders as Setting.
        /// </summary>
        Setting,
        Information,
        Help,
        DisconnectGoogleDrive,
        Save,
        Share,
        Print,
        Done,
        Skip
    }

    /// <summary>
    /// Specify what Validate processes message should be reported
    /// </summary>
    public enum ValidationMode
    {
        IgnoreProcessMessages,
        OnlyValidateProcessMessages
    }
}
