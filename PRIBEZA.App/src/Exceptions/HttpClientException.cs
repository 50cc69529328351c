using System;

namespace PRIBEZA.App.Exceptions
{
    #region Public Classes
    /// <summary>
    /// A request could not be completed, for example through a timeout or a network failure.
    /// </summary>
    public class HttpClientException : Exception
    {
        /// <summary>
        /// Creates the exception around the failure.
        /// </summary>
        public HttpClientException(Exception innerException)
            : base("The request could not be completed.", innerException)
        {
        }
    }
    #endregion
}
