using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Handlers;

namespace PRIBEZA.App.Tests.Session
{
    /// <summary>
    /// The server end of a CustomMessageHandler under test. The handler's connections, whatever
    /// host they name, go to a Unix socket in the temp folder that this class serves over TLS;
    /// each request is recorded and answered by <see cref="Respond"/>.
    /// </summary>
    public sealed class TestSessionServer : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "pribeza-session-" + Guid.NewGuid().ToString("N") + ".sock");
        private readonly Socket _listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
        private readonly X509Certificate2 _certificate;

        public TestSessionServer()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                _certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            }

            _listener.Bind(new UnixDomainSocketEndPoint(_path));
            _listener.Listen();
            _ = AcceptAsync();
        }

        /// <summary>
        /// Answers each request; a plain 200 unless a test sets it.
        /// </summary>
        public Func<HttpRequestMessage, HttpResponseMessage> Respond { get; set; } = _ => new HttpResponseMessage();

        /// <summary>
        /// The requests received, in order, with the headers they arrived with.
        /// </summary>
        public List<HttpRequestMessage> Requests { get; } = new List<HttpRequestMessage>();

        /// <summary>
        /// A client over a new CustomMessageHandler whose connections are made to this server.
        /// </summary>
        public HttpClient CreateClient()
        {
            var handler = new CustomMessageHandler { ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true };

            // HttpClientHandler sends through a SocketsHttpHandler it keeps to itself; its connect
            // callback is the one point where the transport can be replaced.
            var sockets = (SocketsHttpHandler)typeof(HttpClientHandler).GetField("_underlyingHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            sockets.ConnectCallback = async (context, cancellationToken) =>
            {
                var socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
                await socket.ConnectAsync(new UnixDomainSocketEndPoint(_path), cancellationToken);
                return new NetworkStream(socket, true);
            };

            return new HttpClient(handler);
        }

        private async Task AcceptAsync()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = await _listener.AcceptAsync();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                    return;
                }

                _ = ServeAsync(socket);
            }
        }

        /// <summary>
        /// Serves one request on the connection and closes it.
        /// </summary>
        private async Task ServeAsync(Socket socket)
        {
            using (var stream = new SslStream(new NetworkStream(socket, true)))
            {
                await stream.AuthenticateAsServerAsync(_certificate);

                var lines = (await ReadHeadAsync(stream)).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
                var requestLine = lines[0].Split(' ');
                var request = new HttpRequestMessage(new HttpMethod(requestLine[0]), (Uri)null);
                foreach (var line in lines.Skip(1))
                {
                    var colon = line.IndexOf(':');
                    request.Headers.TryAddWithoutValidation(line.Substring(0, colon), line.Substring(colon + 1).Trim());
                }
                request.RequestUri = new Uri($"https://{request.Headers.Host}{requestLine[1]}");
                Requests.Add(request);

                using (var response = Respond(request))
                {
                    var body = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                    var head = new StringBuilder($"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}\r\n");
                    var headers = response.Content == null ? response.Headers : response.Headers.Concat(response.Content.Headers);
                    foreach (var header in headers.Where(x => x.Key != "Content-Length"))
                    {
                        foreach (var value in header.Value)
                        {
                            head.Append($"{header.Key}: {value}\r\n");
                        }
                    }
                    head.Append($"Content-Length: {body.Length}\r\nConnection: close\r\n\r\n");

                    await stream.WriteAsync(Encoding.ASCII.GetBytes(head.ToString()));
                    await stream.WriteAsync(body);
                }
            }
        }

        private static async Task<string> ReadHeadAsync(Stream stream)
        {
            var head = new StringBuilder();
            var buffer = new byte[1];
            while (!head.ToString().EndsWith("\r\n\r\n") && await stream.ReadAsync(buffer) == 1)
            {
                head.Append((char)buffer[0]);
            }

            return head.ToString();
        }

        public void Dispose()
        {
            _listener.Dispose();
            File.Delete(_path);
        }
    }
}
