/*
 * Sends the service clients' HTTP requests. Each request gets an application-details header and
 * goes out through the shared HttpClient. When the response carries a Date header, that server
 * time is used to synchronise the app's server clock. Any exception is logged and replaced by an
 * HttpClientException, so callers only have one exception type to handle.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using ServiceUtilities = PRIBEZA.App.Auth.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Auth.ServiceClient.Implementations
{
    class BaseServiceClient
    {
        #region Fields, Properties and Constructors
        /// <summary>
        /// The hosts are read from the environment settings on every access, so a change of
        /// environment applies to the next request built.
        /// </summary>
        protected string AuthenticatedHost => Settings.Environment.GetAuthenticatedHost();

        protected Uri AuthenticatedHostUri => new Uri(AuthenticatedHost);

        protected string UnauthenticatedHost => Settings.Environment.GetUnauthenticatedHost();
        #endregion

        #region Methods
        protected async Task<HttpResponseMessage> SendRequest (HttpRequestMessage request)
        {
            try
            {
                request.AddPribezaApplicationDetailsHeader("PRIBEZAMobileApp_Authentication", null, null, null);

                var response = await HttpUtilities.HttpClient.SendAsync(request);

                // Date is an optional response header, so clock synchronisation is skipped when
                // the server omits it.
                if (response.Headers.Date != null)
                    DateTimeUtilities.ServerDateTime.Synchronise(response.Headers.Date.Value.UtcDateTime);

                // The status code is not checked here, so error responses reach the caller as
                // ordinary results; only exceptions thrown while sending reach the catch.
                return response;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
                throw new HttpClientException();
            }
        }
        #endregion
    }
}
