using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;

namespace PRIBEZA.App.Auth.ServiceClient.Implementations
{
    /// <summary>
    /// The identity provider's token and key set endpoints, beside its authorize endpoint
    /// ({AuthenticatedHost}/core2/connect/authorize).
    /// </summary>
    class OpenIdServiceClient : BaseServiceClient, IOpenIdServiceClient
    {
        #region Methods
        public async Task<HttpResponseMessage> GetJsonWebKeySet ()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedHost}/core2/.well-known/openid-configuration/jwks");
            request.Headers.Add("Accept", "application/json");
            return await SendRequest(request);
        }

        /// <summary>
        /// Posts the form to the token endpoint; a secret ("client:password") is sent as Basic authorization.
        /// </summary>
        public async Task<HttpResponseMessage> GetToken (IEnumerable<KeyValuePair<string, string>> collection, string secret)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, $"{AuthenticatedHost}/core2/connect/token")
            {
                Content = new FormUrlEncodedContent(collection)
            };
            request.Headers.Add("Accept", "application/json");

            if (secret != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(secret)));
            }

            return await SendRequest(request);
        }
        #endregion
    }
}
