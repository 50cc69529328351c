using System;
using System.Net.Http;
using PRIBEZA.App.Auth.Models;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// A security attributes endpoint failed or gave an answer that can't be used.
    /// </summary>
    internal class SecurityAttributesException : Exception
    {
        #region Constructor
        internal SecurityAttributesException(SecurityAttributesEndpoint endpoint, HttpResponseMessage response, Message error = null)
            : base($"Security attributes {endpoint} failed{(response == null ? string.Empty : $" ({(int)response.StatusCode})")}{(error == null ? string.Empty : $": {error.Code}")}")
        {
            Endpoint = endpoint;
            Response = response;
            Error = error;
        }
        #endregion

        #region Properties
        internal SecurityAttributesEndpoint Endpoint { get; }

        internal HttpResponseMessage Response { get; }

        /// <summary>
        /// The service's error message, when one was given.
        /// </summary>
        internal Message Error { get; }
        #endregion
    }
}
