using System;
using System.Net.Http;
using PRIBEZA.App.Auth.Extensions;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// An OpenID endpoint failed or gave an answer that can't be used.
    /// </summary>
    internal class OpenIdException : Exception
    {
        #region Constructor
        internal OpenIdException(OpenIdEndpoint endpoint, HttpResponseMessage response, string error = null)
            : base($"{endpoint.GetDescription()} failed{(response == null ? string.Empty : $" ({(int)response.StatusCode})")}{(error == null ? string.Empty : $": {error}")}")
        {
            Endpoint = endpoint;
            Response = response;
            Error = error;
        }
        #endregion

        #region Properties
        internal OpenIdEndpoint Endpoint { get; }

        /// <summary>
        /// The endpoint's answer, or null when there was none.
        /// </summary>
        internal HttpResponseMessage Response { get; }

        /// <summary>
        /// The OAuth error code, when one was given.
        /// </summary>
        internal string Error { get; }
        #endregion
    }
}
