using System;
using System.Net;

namespace PRIBEZA.App.Exceptions
{
    #region Public Classes
    /// <summary>
    /// A service's response could not be used: not JSON, empty, or reporting an error.
    /// </summary>
    public class ServiceClientException : Exception
    {
        /// <summary>
        /// Creates the exception for the response's status and, when the service named one, its error id.
        /// </summary>
        public ServiceClientException(HttpStatusCode statusCode, string errorId = null)
            : base($"The service response could not be used ({(int)statusCode}{(errorId == null ? string.Empty : ", " + errorId)}).")
        {
            StatusCode = statusCode;
            ErrorId = errorId;
        }

        /// <summary>
        /// The response's status.
        /// </summary>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// The id of the process message or exception the service reported, if any.
        /// </summary>
        public string ErrorId { get; }
    }
    #endregion
}
