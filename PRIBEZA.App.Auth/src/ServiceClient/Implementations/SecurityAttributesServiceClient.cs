/*
 * Sends authenticated JSON POST requests to the security attributes service. Each public method
 * builds the URL for one endpoint and passes it to the private SendRequest overload. That overload
 * adds the bearer token, the Accept header and the JSON body, then hands the request to the
 * one-argument SendRequest. The response is returned as it came back, and callers must check its
 * status and body. A null identity or client id becomes an empty path segment.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;

namespace PRIBEZA.App.Auth.ServiceClient.Implementations
{
    /// <summary>
    /// The security attributes service: level of assurance rankings and identity proofing levels.
    /// Identity and client ids (URIs) are escaped into the path.
    /// </summary>
    class SecurityAttributesServiceClient : BaseServiceClient, ISecurityAttributesServiceClient
    {
        #region Methods
        public async Task<HttpResponseMessage> GetLoaRanking (string accessToken, LoaRankingRequest data)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, $"{AuthenticatedHost}/api/v1/securityattributes/loaranking");
            return await SendRequest(request, accessToken, data);
        }

        public async Task<HttpResponseMessage> SetIdentityIpLevel (string accessToken, string identityId, SecurityAttributesRequest data)
        {
            // Escaping keeps a URI id inside one path segment. For example, "urn:a/b" becomes
            // "urn%3Aa%2Fb".
            var request = new HttpRequestMessage(HttpMethod.Post, $"{AuthenticatedHost}/api/v1/securityattributes/identities/{Uri.EscapeDataString(identityId ?? string.Empty)}");
            return await SendRequest(request, accessToken, data);
        }

        public async Task<HttpResponseMessage> SetClientIpLevel (string accessToken, string clientId, SecurityAttributesRequest data)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, $"{AuthenticatedHost}/api/v1/securityattributes/clients/{Uri.EscapeDataString(clientId ?? string.Empty)}");
            return await SendRequest(request, accessToken, data);
        }

        /// <summary>
        /// Every endpoint goes through here, so all three share the same bearer and Accept headers.
        /// The body is added before the request is sent.
        /// </summary>
        private async Task<HttpResponseMessage> SendRequest<T> (HttpRequestMessage request, string accessToken, T data)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            request.Headers.Add("Accept", "application/json");
            request.AddJsonContent(data);

            return await SendRequest(request);
        }
        #endregion
    }
}
