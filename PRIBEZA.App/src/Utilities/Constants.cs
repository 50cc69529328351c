namespace PRIBEZA.App.Utilities
{
    #region Public Classes
    /// <summary>
    /// Constant values of the service clients.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The names of the request headers the service clients set.
        /// </summary>
        public enum ServiceHeaderKeys
        {
            /// <summary>
            /// The Accept header, naming the response version.
            /// </summary>
            Accept
        }
    }
    #endregion
}
