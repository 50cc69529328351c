using System;
using System.Net.Http;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// The timeout is fixed when the client is created, because HttpClient.Timeout cannot be
    /// changed after its first request has been sent.
    /// </summary>
    public interface IHttpService
    {
        /// <summary>
        /// Returns a HTTP message handler for a specific platform
        /// </summary>
        /// <returns>The platform-specific HTTP Message Handler.</returns>
        HttpMessageHandler GetHttpMessageHandler(HttpClient client);

        /// <summary>
        /// Gets the HTTP client.
        /// </summary>
        /// <param name="timeout">The timeout to be used when creating the HTTP client.</param>
        /// <returns>The HTTP Client.</returns>
        HttpClient GetHttpClient(TimeSpan timeout);
    }
}
