using System;
using System.Net;
using PRIBEZA.App.Auth.Contracts;

namespace PRIBEZA.App.Session.Exceptions
{
    /// <summary>
    /// A session service answered with an error.
    /// </summary>
    public class SessionException : Exception, ISessionException
    {
        #region Constructors
        /// <summary>
        /// An error answer with no error code or identifier.
        /// </summary>
        public SessionException(HttpStatusCode statusCode, bool hasSession) : this(statusCode, null, null, hasSession)
        {
        }

        /// <summary>
        /// An error answer with its ISF error code or the identifier the service reported.
        /// </summary>
        public SessionException(HttpStatusCode statusCode, string error, string identifier, bool hasSession)
        {
            StatusCode = statusCode;
            Error = error;
            Identifier = identifier;
            HasSession = hasSession;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets whether the session cookie was held when the answer came.
        /// </summary>
        public bool HasSession { get; }

        /// <summary>
        /// Gets the answer's status code.
        /// </summary>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Gets the ISF error code of a SOAP fault answer.
        /// </summary>
        public string Error { get; }

        /// <summary>
        /// Gets the identifier of the exception or error message the service reported.
        /// </summary>
        public string Identifier { get; }
        #endregion
    }
}
