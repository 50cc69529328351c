/*
 * Shared base for the live service clients: derived classes build an HttpRequestMessage against
 * one of the two hosts, and SendRequest sends it through a shared HTTP client with a per-call
 * timeout. Authenticated calls get a source query parameter first. A non-success SOAP-XML reply
 * becomes an ISFException carrying the status and body. Session-end exceptions are rethrown after
 * a sign-out notice is published, and any other exception is wrapped in HttpClientException.
 * Successful responses, and error responses that are not SOAP-XML, are returned unchanged, so
 * callers must check the status themselves.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Session.Exceptions;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Services;

namespace PRIBEZA.App.ServiceClient
{
    public class BaseServiceClient
    {
        /// <summary>
        /// Host for calls that need a signed-in user, read from the app environment on every
        /// access.
        /// </summary>
        protected string AuthenticatedBaseUrl
        {
            get
            {
                return App.Environment.GetAuthenticatedHost();
            }
        }
        /// <summary>
        /// Host for calls made without a signed-in user, such as the business register search.
        /// </summary>
        protected string UnauthenticatedBaseUrl
        {
            get
            {
                return App.Environment.GetUnauthenticatedHost();
            }
        }

        /// <summary>
        /// Gets the client identifier.
        /// </summary>
        protected string ClientIdentifier
        {
            // Null when no user is signed in; derived clients interpolate it into URL paths, where
            // a null becomes an empty path segment.
            get { return ServiceUtilities.Authentication.User?.TFN; }
        }

        /// <summary>
        /// Sends the request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="logName">Name of the log.</param>
        /// <param name="isAuthenticated">if set to <c>true</c> [is authenticated].</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        /// <exception cref="HttpClientException">The request could not be completed.</exception>
        protected async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName, bool isAuthenticated, double timeout)
        {
            try
            {
                // Only authenticated calls carry the source parameter. It changes the request
                // object itself, so it must run before SendAsync.
                if (isAuthenticated)
                {
                    request.AddSourceQueryParameter();
                }

                // timeout is in seconds; every derived client shown passes 100.0, giving a
                // 100-second limit.
                var client = ServiceUtilities.Http.GetHttpClient(System.TimeSpan.FromSeconds(timeout));

                // Send and get response
                var response = await client.SendAsync(request);

                // Only SOAP fault bodies become exceptions here; a non-success JSON or HTML reply
                // goes back to the caller as a normal response.
                if (!response.IsSuccessStatusCode && response.IsContentType("application/soap+xml"))
                {
                    var responseContent = await response.Content.ReadAsStringAsync();

                    throw new ISFException(response.StatusCode, responseContent);
                }

                return response;
            }
            catch (Exception ex) when (ex is SessionExpiredException || ex is SessionUnavailableException)
            {
                // Session has already ended the session; listeners, such as Home, show the user
                // signed out.
                ServiceUtilities.Messenger?.Publish(new AuthenticationChangedMessage(this));
                // A bare throw keeps the original exception and stack, so callers can still tell
                // an expired session from an unavailable one.
                throw;
            }
            catch (Exception ex) when (ex is ISFException || ex is SessionExpiredException || ex is SessionUnavailableException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Anything else, such as a network error or a timeout, reaches callers as
                // HttpClientException.
                throw new HttpClientException(ex);
            }
        }

        /// <summary>
        /// Dumps the headers.
        /// </summary>
        /// <param name="collections">The collections.</param>
        /// <returns></returns>
        private string DumpHeaders(params HttpHeaders[] collections)
        {
            var output = new StringBuilder();

            foreach (var col in collections)
            {
                if (col == null)
                {
                    continue;
                }

                foreach (var header in col)
                {
                    foreach (var v in header.Value)
                    {
                        output.AppendLine($"{header.Key}: {v}");
                    }
                }
            }

            return output.ToString();
        }
    }
}
