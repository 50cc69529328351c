using System;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Helpers for exceptions.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Logs the exception through the logging service.
        /// </summary>
        public static void LogError(this Exception exception, bool suppressErrorDialog = false)
        {
            ServiceUtilities.Logging?.LogError(exception, suppressErrorDialog);
        }
    }
    #endregion
}
