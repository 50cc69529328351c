using PRIBEZA.App.Session.Handlers;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Handlers;

namespace PRIBEZA.App.Droid.Services
{
    internal class HttpService_Android : IHttpService
    {
        #region Fields

        /// <summary>
        /// Clients are cached per distinct timeout, so each timeout value gets one shared client
        /// for the app session.
        /// </summary>
        private readonly Dictionary<TimeSpan, HttpClient> _clients = new Dictionary<TimeSpan, HttpClient>();
        /// <summary>
        /// Maps each cached client to its progress handler so callers can attach progress events.
        /// Entries are added and cleared together with _clients.
        /// </summary>
        private readonly Dictionary<HttpClient, ProgressMessageHandler> _handlers = new Dictionary<HttpClient, ProgressMessageHandler>();
        /// <summary>
        /// Starts as null, so the first call always differs from any computed address (even empty)
        /// and runs Reset on an empty cache.
        /// </summary>
        private string _proxyAddress;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the <see cref="HttpMessageHandler"/> for the specified <see cref="HttpClient"/>.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public HttpMessageHandler GetHttpMessageHandler(HttpClient client)
        {
            // Returns null for a client that this service did not create or that was dropped by a
            // proxy change.
            _handlers.TryGetValue(client, out ProgressMessageHandler result);
            return result;
        }

        /// <summary>
        /// Returns a service-wide instance of <see cref="HttpClient"/>, optimised for network connections.
        /// </summary>
        /// <param name="timeout">The default timeout for the client.</param>
        /// <returns></returns>
        public HttpClient GetHttpClient(TimeSpan timeout)
        {
            // Get the proxy configuration from the platform. If we already have a client in place with a different proxy configuration then we need to reset the whole lot otherwise
            // we'll be stuck with the old proxy configuration for the lifetime of the app session.
            string proxyHost = Java.Lang.JavaSystem.GetProperty("http.proxyHost");
            string proxyPort = Java.Lang.JavaSystem.GetProperty("http.proxyPort");
            string proxyAddress = !string.IsNullOrWhiteSpace(proxyHost) && !string.IsNullOrWhiteSpace(proxyPort) ? proxyHost + ":" + proxyPort : string.Empty;

            if (_proxyAddress != proxyAddress)
            {
                _proxyAddress = proxyAddress;
                // Reset disposes the clients already handed out, so a caller still holding one
                // will fail on its next request after a proxy change.
                Reset();
            }

            // HttpClient is intended to be instantiated once per app, rather than per-use.
            // See Remarks in http://msdn.microsoft.com/en-us/library/system.net.http.httpclient.aspx
            _clients.TryGetValue(timeout, out var result);

            // A cache miss also happens straight after Reset, so clients are rebuilt lazily with
            // the current proxy.
            if (result == null)
            {
                // The Xamarin.Android implementation of CustomAndroidMessageHandler only supports Gzip decompression.
                var decompressionOptions = System.Net.DecompressionMethods.GZip;

                // Setup the client handler.
                var clientHandler = new CustomMessageHandler { AutomaticDecompression = decompressionOptions };

                // Setup the proxy configuration for the handler.
                if (!string.IsNullOrWhiteSpace(proxyAddress))
                {
                    clientHandler.UseProxy = true;
                    clientHandler.Proxy = new System.Net.WebProxy(proxyAddress);
                }

                // Setup the progress handler for uploads. Without this handler the progress on uploads could be 10x too high due to buffers.
                var progressHandler = new ProgressMessageHandler(clientHandler);

                // Create the client and configure it.
                result = new HttpClient(progressHandler) { Timeout = timeout };

                // Cache the client so it can be resued within the app session. Also store the progress handler so that we can get at it when setting up the progress.
                _clients.Add(timeout, result);
                // Both maps must be written together, since GetHttpMessageHandler looks up by the
                // client instance.
                _handlers.Add(result, progressHandler);
            }

            return result;
        }

        /// <summary>
        /// Disposes and forgets every cached client and handler. Any exception is logged rather
        /// than thrown, so GetHttpClient can still build a new client.
        /// </summary>
        private void Reset()
        {
            try
            {
                // Dispose the clients and clear the cache.
                foreach (KeyValuePair<TimeSpan, HttpClient> pair in _clients)
                {
                    pair.Value.Dispose();
                }

                // Clearing after the loop avoids changing the dictionary while it is being
                // enumerated.
                _clients.Clear();

                // Dispose the handlers and clear the cache.
                foreach (KeyValuePair<HttpClient, ProgressMessageHandler> pair in _handlers)
                {
                    pair.Value.Dispose();
                }

                _handlers.Clear();
            }
            catch (Exception ex)
            {
                // Log the error but continue processing.
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }
}
