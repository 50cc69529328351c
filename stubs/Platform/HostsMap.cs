// Stands in for the network between the device and the app's servers: every request goes to this
// machine. A host named in the data folder's "hosts" file (lines "<host> <address>", for example
// "www.example.gov http://127.0.0.1:5080") is reached at that address, over plain HTTP, with its
// URL, host name and cookies unchanged: the address serves as the request's proxy. Any other host is
// refused, redirects included, so no outside address is ever called.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// Routes HTTP requests to the stand-in servers on this machine.
    /// </summary>
    public sealed class HostsMap : DelegatingHandler, IWebProxy
    {
        private readonly bool _followRedirects;

        /// <summary>
        /// Routes the requests the handler sends; the redirects it would follow are followed here,
        /// so that each is routed too.
        /// </summary>
        public HostsMap(HttpClientHandler inner) : base(inner)
        {
            _followRedirects = inner.AllowAutoRedirect;
            inner.AllowAutoRedirect = false;
            inner.UseProxy = true;
            inner.Proxy = this;
        }

        /// <summary>
        /// The hosts file.
        /// </summary>
        public static string FilePath => Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "hosts");

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination) => Lookup(destination.Host);

        public bool IsBypassed(Uri host) => Lookup(host.Host) == null;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            for (var redirects = 0; ; redirects++)
            {
                if (Lookup(request.RequestUri.Host) == null)
                {
                    throw new HttpRequestException($"{request.RequestUri.Host} is not in {FilePath}");
                }
                if (request.RequestUri.Scheme == Uri.UriSchemeHttps)
                {
                    request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = Uri.UriSchemeHttp, Port = request.RequestUri.IsDefaultPort ? 80 : request.RequestUri.Port }.Uri;
                }
                var response = await base.SendAsync(request, cancellationToken);
                var status = (int)response.StatusCode;
                if (!_followRedirects || redirects == 50 || response.Headers.Location == null || status < 300 || status > 399)
                {
                    return response;
                }
                // 307 and 308 repeat the request; the others continue with a GET
                var repeat = status == 307 || status == 308;
                request = new HttpRequestMessage(repeat ? request.Method : HttpMethod.Get, new Uri(request.RequestUri, response.Headers.Location)) { Content = repeat ? request.Content : null };
                response.Dispose();
            }
        }

        private static Uri Lookup(string host) => (File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            .Select(x => x.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            .Where(x => x.Length == 2 && string.Equals(x[0], host, StringComparison.OrdinalIgnoreCase))
            .Select(x => new Uri(x[1]))
            .FirstOrDefault();
    }
}
