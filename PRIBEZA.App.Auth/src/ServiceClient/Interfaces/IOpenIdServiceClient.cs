using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.ServiceClient.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a client for interacting with the OpenID service.
    /// </summary>
    internal interface IOpenIdServiceClient
    {
        /// <summary>
        /// Executes the OpenID "JWKS" endpoint.
        /// </summary>
        /// <returns>HttpResponseMessage.</returns>
        Task<HttpResponseMessage> GetJsonWebKeySet();

        /// <summary>
        /// Executes the OpenID "Token" endpoint.
        /// </summary>
        /// <returns>HttpResponseMessage.</returns>
        /// <param name="collection">Collection of key-value pairs.</param>
        Task<HttpResponseMessage> GetToken(IEnumerable<KeyValuePair<string, string>> collection, string secret);
    }
    #endregion
}
