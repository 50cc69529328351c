using System;
using System.Net;

namespace PRIBEZA.App.Exceptions
{
    #region Public Classes
    /// <summary>
    /// A service answered with a SOAP fault.
    /// </summary>
    public class ISFException : Exception
    {
        /// <summary>
        /// Creates the exception for the response's status and SOAP body.
        /// </summary>
        public ISFException(HttpStatusCode statusCode, string responseContent)
            : base($"The service returned a fault ({(int)statusCode}).")
        {
            StatusCode = statusCode;
            ResponseContent = responseContent;
        }

        /// <summary>
        /// The response's status.
        /// </summary>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// The SOAP body of the response.
        /// </summary>
        public string ResponseContent { get; }
    }
    #endregion
}
