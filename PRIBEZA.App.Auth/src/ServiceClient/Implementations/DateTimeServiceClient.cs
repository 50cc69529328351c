/*
 * Pings the unauthenticated host and discards the response, so the call serves only the base
 * class's clock synchronisation from the Date header.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;

namespace PRIBEZA.App.Auth.ServiceClient.Implementations
{
    class DateTimeServiceClient : BaseServiceClient, IDateTimeServiceClient
    {
        #region Methods
        public async Task Get ()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{UnauthenticatedHost}/api/v1/ping");
            await SendRequest(request);
        }
        #endregion
    }
}
