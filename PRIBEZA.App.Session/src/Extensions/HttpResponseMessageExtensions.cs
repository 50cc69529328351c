/*
 * Inspects HTTP responses for session state and unpacks service payloads.
 * DeserializeAndValidateResponseContent turns any SOAP, non-JSON, empty or error-bearing body into
 * a SessionException, and otherwise returns the inner Response of the BaseResponse wrapper.
 * EnsureSessionHasNotEnded is the check CustomMessageHandler runs after each send. For the session
 * environment's own host, it clears the session and throws when the service is unavailable, is in
 * maintenance, or reports an ended session. The content helpers compare media types by prefix and
 * add a body only when there is text to add.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Exceptions;
using PRIBEZA.App.Session.Models;
using PRIBEZA.App.Session.Utilities;
using Newtonsoft.Json;

namespace PRIBEZA.App.Session.Extensions
{
    public static class HttpResponseMessageExtensions
    {	
        internal static bool IsNetworkAuthenticationPage(this HttpResponseMessage response)
        {
            // Disabling for now
            return false;
        }

        internal static bool IsMaintenancePage(this HttpResponseMessage response)
        {
            return response.Headers.Contains("PRIBEZA-Generic-MaintenancePage");
        }

        /// <summary>
        /// MediaType leaves out parameters such as charset, and the match is by prefix, so
        /// application/json; charset=utf-8 counts as JSON. A missing Content or Content-Type makes
        /// the comparison null, which == true turns into false.
        /// </summary>
        internal static bool IsContentType(this HttpResponseMessage response, string contentType)
        {
            return response.Content?.Headers.ContentType?.MediaType.ToLower().StartsWithIgnoreCase(contentType) == true;
        }

        internal static bool IsContentTypeJson(this HttpResponseMessage response)
        {
            return response.IsContentType("application/json");
        }

        internal static bool IsContentTypeSoap(this HttpResponseMessage response)
        {
            return response.IsContentType("application/soap+xml");
        }

        internal static void AddContent(this HttpResponseMessage response, string data, string contentType)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                response.Content = new StringContent(data, Encoding.UTF8, contentType);
            }
        }

        /// <summary>
        /// Json.NET serializes a null data as the text null, which is not whitespace, so a null
        /// value still becomes a body.
        /// </summary>
        internal static void AddJsonContent<T>(this HttpResponseMessage response, T data)
        {
            var json = JsonConvert.SerializeObject(data);
            if (!string.IsNullOrWhiteSpace(json))
            {
                response.AddContent(json, "application/json");
            }
        }

        internal static async Task<string> GetResponseContent(this HttpResponseMessage response)
        {
            return await response.Content.ReadAsStringAsync();
        }

        internal static async Task<T> DeserializeResponseContent<T>(this HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(await response.GetResponseContent());
        }

        /// <summary>
        /// The checks run in a fixed order and the first hit throws: SOAP content (carrying the
        /// parsed SOAP error), any non-JSON content, a body that deserializes to null, the first
        /// process message with Error severity (carrying its Id), a non-blank exception identifier,
        /// and finally a missing Response. The status code is never tested; it is only passed into
        /// each exception, so a JSON body that passes every check is returned whatever the status.
        /// </summary>
        internal static async Task<T> DeserializeAndValidateResponseContent<T>(this HttpResponseMessage response, bool hasSession) where T : new()
        {
            // Check if the response content type is a soap xml type
            if (response.IsContentTypeSoap())
            {
                var soapResponse = await response.GetResponseContent();
                var isfResponse = new IsfResponse(soapResponse);

                throw new SessionException(response.StatusCode, isfResponse?.Error, null, hasSession);
            }

            if (!response.IsContentTypeJson())
            {
                throw new SessionException(response.StatusCode, hasSession);
            }

            var responseMessage = await response.DeserializeResponseContent<BaseResponse<T>>();
            if (responseMessage == null)
            {
                throw new SessionException(response.StatusCode, hasSession);
            }

            var processMessage = responseMessage.ProcessMessages?.FirstOrDefault(x => x.Severity == Models.Severity.Error);
            if (processMessage != null)
            {
                throw new SessionException(response.StatusCode, null, processMessage.Id, hasSession);
            }

            var uniqueIdentifier = responseMessage.Exception?.UniqueIdentifier;
            if (!string.IsNullOrWhiteSpace(uniqueIdentifier))
            {
                throw new SessionException(response.StatusCode, null, uniqueIdentifier, hasSession);
            }

            if (responseMessage.Response == null)
            {
                throw new SessionException(response.StatusCode, hasSession);
            }

            return responseMessage.Response;
        }

        public static async Task EnsureSessionHasNotEnded(this HttpResponseMessage response, Uri requestUri)
        {
            await response.EnsureSessionHasNotEnded(requestUri, true);
        }

        internal static async Task EnsureSessionHasNotEnded(this HttpResponseMessage response, Uri requestUri, bool shouldCheckIfSessionHasExpired)
        {
            // Every check is limited to the session environment's host outside /cdn/. Responses
            // from other hosts return untouched.
            if (Session.Environment.Matches(requestUri))
            {
                // if already received a "SessionUnavailable" OR is receiving a "Maintenance Page" response
                if (Session.SessionUnavailable || response.IsMaintenancePage())  
                {
                    // Setting the flag makes it sticky. Once it is set, every later matching
                    // response clears the session and throws, even a normal-looking one and even
                    // when expiry checks are turned off.
                    Session.SessionUnavailable = true;

                    await Session.ClearSession();

                    throw new SessionUnavailableException();
                }

                // Expiry is detected from a SOAP body whose error equals one of the two listed
                // codes, or from a 401 (TimedOut) or 403 (Other) status. The session is cleared
                // before SessionExpiredException is thrown.
                if (shouldCheckIfSessionHasExpired)
                {
                    var detectedSessionExpiration = false;
                    var reason = SessionExpiredReason.Other;

                    // Check to see if the response is a network authentication page - no support for this currently
                    if (response.IsNetworkAuthenticationPage())
                    {
                        detectedSessionExpiration = true;
                        reason = SessionExpiredReason.TimedOut;
                    }
                    // Check if the response is a soap xml type
                    else if (response.IsContentTypeSoap())
                    {
                        var soapResponse = await response.GetResponseContent();
                        var isfResponse = new IsfResponse(soapResponse);
                        // Any other SOAP error, or no error at all, leaves
                        // detectedSessionExpiration false. The reason is set to TimedOut either
                        // way but is used only when expiry was detected.
                        detectedSessionExpiration = isfResponse?.Error == "A951.29" ||
                                                    isfResponse?.Error == "A951.30";

                        reason = SessionExpiredReason.TimedOut;
                    }
                    else
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            detectedSessionExpiration = true;
                            reason = SessionExpiredReason.TimedOut;
                        }

                        if (response.StatusCode == HttpStatusCode.Forbidden)
                        {
                            detectedSessionExpiration = true;
                            reason = SessionExpiredReason.Other;
                        }
                    }
                    
                    if (detectedSessionExpiration)
                    {
                        await Session.ClearSession();

                        throw new SessionExpiredException(reason);
                    }
                }
            }
        }
    }
}
