/*
 * Calls the credential endpoints on the authenticated host: it creates a credential, polls a task,
 * fetches a credential and updates a credential's bindings. Each public method builds its request,
 * then goes through a chain of SendRequest overloads. The generic overload adds a JSON body. The
 * next adds the bearer token, the JSON Accept header and the audit headers carrying the session
 * ID, request ID, app name and app version. The base class then sends the request and synchronises
 * the clock.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using Logging_ServiceUtilities = PRIBEZA.App.Auth.Utilities.ServiceUtilities;
using ApplicationDetails_ServiceUtilities = PRIBEZA.App.Auth.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Auth.ServiceClient.Implementations
{
    class CredentialServiceClient : BaseServiceClient, ICredentialServiceClient
    {
        #region Fields, Properties and Constructors
        /// <summary>
        /// Version components that were never set are -1. For example, a version of "1.2" has Build
        /// and Revision of -1, and this getter turns it into 1.2.0.0. Without that, ToString(4)
        /// below would throw because it needs all four components.
        /// </summary>
        private Version AppVersion
        {
            get
            {
                var appVersion = ApplicationDetails_ServiceUtilities.AppInfo.Version;

                var major = appVersion.Major >= 0 ? appVersion.Major : 0;
                var minor = appVersion.Minor >= 0 ? appVersion.Minor : 0;
                var build = appVersion.Build >= 0 ? appVersion.Build : 0;
                var revision = appVersion.Revision >= 0 ? appVersion.Revision : 0;

                return new Version(major, minor, build, revision);
            }
        }
        #endregion

        #region Methods
        public async Task<HttpResponseMessage> CreateCredential (string sessionId, string requestId, string accessToken, CreateCredentialRequest data)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, AuthenticatedHost + "/api/v1/credentials");
            return await SendRequest(request, sessionId, requestId, accessToken, data);
        }

        public async Task<HttpResponseMessage> GetTask (string sessionId, string requestId, string accessToken, long taskId)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedHost}/api/v1/credentials/tasks/{taskId}");
            return await SendRequest(request, sessionId, requestId, accessToken);
        }

        public async Task<HttpResponseMessage> GetCredential (Uri uri, string sessionId, string requestId, string accessToken)
        {
            // A relative URI is resolved against the authenticated host. An absolute URI is used
            // unchanged, whatever host it names.
            if (!uri.IsAbsoluteUri)
            {
                uri = new Uri(AuthenticatedHostUri, uri.OriginalString);
            }

            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            return await SendRequest(request, sessionId, requestId, accessToken);
        }

        public async Task<HttpResponseMessage> UpdateBinding (string sessionId, string requestId, string accessToken, string serialNumber, UpdateBindingRequest data)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, AuthenticatedHost + "/api/v1/credentials/" + serialNumber + "/bindings");
            return await SendRequest(request, sessionId, requestId, accessToken, data);
        }

        /// <summary>
        /// This overload is chosen by its extra data argument. It attaches the JSON body before the
        /// shared header setup.
        /// </summary>
        private async Task<HttpResponseMessage> SendRequest<T> (HttpRequestMessage request, string sessionId, string requestId, string accessToken, T data)
        {
            request.AddJsonContent(data);
            return await SendRequest(request, sessionId, requestId, accessToken);
        }

        private async Task<HttpResponseMessage> SendRequest (HttpRequestMessage request, string sessionId, string requestId, string accessToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("X-AuditSessionId", sessionId);
            request.Headers.Add("X-AuditRequestId", requestId);
            request.Headers.Add("X-AuditCallingAppName", "PRIBEZAMobileApp");
            request.Headers.Add("X-AuditCallingAppVersion", AppVersion.ToString(4));

            return await SendRequest(request);
        }
        #endregion
    }
}
