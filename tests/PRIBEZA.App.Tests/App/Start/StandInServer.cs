using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using PRIBEZA.App.Linux;

namespace PRIBEZA.App.Tests.App.Start
{
    /// <summary>
    /// The stand-in server (stubs/Servers) on a free loopback port, for the tests whose jobs call
    /// a server. The running app reaches it for the hosts routed here, through its hosts file;
    /// disposing takes those routes out and stops the server.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly WebApplication _server;
        private readonly string[] _routes;

        /// <summary>
        /// Starts the server, keeping what it is sent under the app's data folder, with any further
        /// server settings (for example "--HelpContent", folder), and routes the hosts to it.
        /// </summary>
        public StandInServer(string[] hosts, params string[] settings)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Data = Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "servers");
            _server = Servers.Program.Build(new[] { "--Port", Port.ToString(), "--Data", Data }.Concat(settings).ToArray());
            _server.StartAsync().GetAwaiter().GetResult();

            _routes = hosts.Select(x => $"{x} http://localhost:{Port}").ToArray();
            File.AppendAllLines(HostsMap.FilePath, _routes);
        }

        /// <summary>
        /// The loopback port the server listens on.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// The folder that keeps what the server is sent (feedback, credentials).
        /// </summary>
        public string Data { get; }

        public void Dispose()
        {
            File.WriteAllLines(HostsMap.FilePath, File.ReadAllLines(HostsMap.FilePath).Except(_routes));
            _server.StopAsync().GetAwaiter().GetResult();
            _server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
