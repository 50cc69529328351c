// Stands in for PRIBEZA.App.Droid's HttpService_Android: the client is built the same way
// (Session's cookie and session handler, gzip) and sends its requests through the hosts map to this
// machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Session.Handlers;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// HTTP clients, one per timeout.
    /// </summary>
    public partial class HttpService_Linux : IHttpService
    {
        private readonly Dictionary<TimeSpan, HttpClient> _clients = new Dictionary<TimeSpan, HttpClient>();
        private readonly Dictionary<HttpClient, HttpMessageHandler> _handlers = new Dictionary<HttpClient, HttpMessageHandler>();

        public HttpMessageHandler GetHttpMessageHandler(HttpClient client)
        {
            _handlers.TryGetValue(client, out var result);
            return result;
        }

        public HttpClient GetHttpClient(TimeSpan timeout)
        {
            _clients.TryGetValue(timeout, out var result);
            if (result == null)
            {
                var handler = new HostsMap(new CustomMessageHandler { AutomaticDecompression = DecompressionMethods.GZip });
                result = new HttpClient(handler) { Timeout = timeout };
                _clients.Add(timeout, result);
                _handlers.Add(result, handler);
            }
            return result;
        }
    }
}
