// Stands in for the servers the app calls that can't be had here, on one loopback port. The host's
// hosts map sends each request for a named host here over plain HTTP, with its original Host header
// and path, and the request is routed by that host name.
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// Starts the stand-in server on 127.0.0.1.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Maps every stand-in host and serves until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// The server with every stand-in host mapped, ready to start; tests start it in-process.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var settings = new Settings(args);
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.ConfigureKestrel(x => x.Listen(IPAddress.Loopback, settings.Port));

            var app = builder.Build();
            new SignInServer(settings).Map(app);
            PublicServer.Map(app, settings);
            new BusinessRegisterServer(settings).Map(app);
            return app;
        }
    }
}
