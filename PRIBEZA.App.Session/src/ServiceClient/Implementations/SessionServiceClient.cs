using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Extensions;
using PRIBEZA.App.Session.Models;
using PRIBEZA.App.Session.ServiceClient.Interfaces;
using PRIBEZA.App.Session.Utilities;

namespace PRIBEZA.App.Session.ServiceClient.Implementations
{
    /// <summary>
    /// Creates and ends the server session at {host}/api/v1/session on the environment's host.
    /// </summary>
    internal class SessionServiceClient : ISessionServiceClient
    {
        #region Properties
        private static string SessionUrl => $"{Session.Environment.GetHost()}/api/v1/session";
        #endregion

        #region Methods
        /// <summary>
        /// POSTs the access token as a bearer token; the answer sets the session cookie. An error
        /// answer throws SessionException.
        /// </summary>
        public async Task Create(string accessToken)
        {
            var request = new CustomHttpRequestMessage(HttpMethod.Post, SessionUrl) { ShouldCheckIfSessionHasExpired = false };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            var response = await SendRequest(request);

            await response.DeserializeAndValidateResponseContent<object>(Session.HasSession);
        }

        /// <summary>
        /// DELETEs the session the session cookie names; the answer is not examined.
        /// </summary>
        public async Task Clear()
        {
            var request = new CustomHttpRequestMessage(HttpMethod.Delete, SessionUrl) { ShouldCheckIfSessionHasExpired = false };

            await SendRequest(request);
        }

        /// <summary>
        /// Sends through the platform's HTTP client, carrying the session's cookies and CSRF header
        /// out and the cookies the answer sets back into the session's container.
        /// </summary>
        private static async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request)
        {
            var cookieHeader = Session.CookieContainer.GetCookieHeader(request.RequestUri);
            if (!string.IsNullOrEmpty(cookieHeader))
            {
                request.Headers.Add("Cookie", cookieHeader);
            }

            request.AddPribezaCsrfHeader();
            request.AddPribezaApplicationDetailsHeader(null);

            var response = await ServiceUtilities.Http.GetHttpClient(TimeSpan.FromSeconds(60)).SendAsync(request);

            if (response.Headers.TryGetValues("Set-Cookie", out var cookies))
            {
                foreach (var cookie in cookies)
                {
                    Session.CookieContainer.SetCookies(request.RequestUri, cookie);
                }
            }

            return response;
        }
        #endregion
    }
}
