/*
 * Adds session checks around each request sent through this handler. Before sending, it runs the
 * maximum-session-time check, removes duplicate cookies and adds the CSRF header. After sending,
 * it runs the session-ended check on the response, which can throw instead of returning it.
 * Requests share the session's CookieContainer.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Extensions;
using PRIBEZA.App.Session.Models;
using PRIBEZA.App.Session.Utilities;

namespace PRIBEZA.App.Session.Handlers
{
    public class CustomMessageHandler: HttpClientHandler
    {
        public CustomMessageHandler()
        {
            try
            {
                // If reading the shared container throws, the error is logged and the handler
                // keeps the container it was built with.
                CookieContainer = Session.CookieContainer;
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var originalUri = request.RequestUri;
            var shouldCheckIfSessionHasExpired = true;

            // Only a CustomHttpRequestMessage can turn the expiry checks off. The unavailable and
            // maintenance check after sending still runs.
            if (request is CustomHttpRequestMessage customRequestMessage)
            {
                shouldCheckIfSessionHasExpired = customRequestMessage.ShouldCheckIfSessionHasExpired;
            }

            if (shouldCheckIfSessionHasExpired)
            {
                await Session.EnsureSessionHasNotExceededMaximumTime(originalUri);
            }

            // Failures while removing duplicate cookies or adding the header are logged, and the
            // request is sent anyway.
            try
            {
                CookieContainer.RemoveDuplicateCookies(originalUri);

                request.AddPribezaCsrfHeader();
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            var response = await base.SendAsync(request, cancellationToken);

            await response.EnsureSessionHasNotEnded(originalUri, shouldCheckIfSessionHasExpired);

            return response;
        }
    }
}
