namespace PRIBEZA.App.Common
{
    #region Public Classes
    /// <summary>
    /// Constant values shared across the app.
    /// </summary>
    public static class Constants
    {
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
    }
    #endregion
}
