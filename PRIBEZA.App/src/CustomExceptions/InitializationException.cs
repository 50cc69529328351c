using System;

namespace PRIBEZA.App.CustomExceptions
{
    #region Public Classes
    /// <summary>
    /// A page could not be set up.
    /// </summary>
    public class InitializationException : Exception
    {
        /// <summary>
        /// Creates the exception with its message and the failure that caused it.
        /// </summary>
        public InitializationException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
    #endregion
}
