using System;
using System.Net.Http;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// A credential service endpoint failed or gave an answer that can't be used.
    /// </summary>
    internal class CredentialServiceException : Exception
    {
        #region Constructor
        internal CredentialServiceException(CredentialServiceEndpoint endpoint, HttpResponseMessage response, Message error = null)
            : base($"{endpoint.GetDescription()} failed{(response == null ? string.Empty : $" ({(int)response.StatusCode})")}{(error == null ? string.Empty : $": {error.Code}")}")
        {
            Endpoint = endpoint;
            Response = response;
            Error = error;
        }
        #endregion

        #region Properties
        internal CredentialServiceEndpoint Endpoint { get; }

        internal HttpResponseMessage Response { get; }

        /// <summary>
        /// The service's error message, when one was given.
        /// </summary>
        internal Message Error { get; }
        #endregion
    }
}
