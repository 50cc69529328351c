namespace PRIBEZA.App.Constants
{
    #region Public Classes
    /// <summary>
    /// Texts of the errors the app raises itself.
    /// </summary>
    public static class ErrorMessages
    {
        /// <summary>
        /// A page or view model could not be set up.
        /// </summary>
        public const string InitializationError = "The page could not be initialised.";
    }
    #endregion
}
