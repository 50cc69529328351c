// The stand-in server's settings, from the command line (--Port 5080) or PRIBEZA_SERVERS_*
// environment variables (PRIBEZA_SERVERS_PORT=5080).
using System;
using System.IO;
using Microsoft.Extensions.Configuration;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// Where the server listens, where it keeps what it is sent and where it reads what it serves.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Reads the settings, each with its default.
        /// </summary>
        public Settings(string[] args)
        {
            var configuration = new ConfigurationBuilder().AddEnvironmentVariables("PRIBEZA_SERVERS_").AddCommandLine(args).Build();
            var dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

            Port = configuration.GetValue("Port", 5080);
            Data = configuration["Data"] ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pribeza-servers");
            HelpContent = configuration["HelpContent"] ?? FindBundledHelpContent() ?? Path.Combine(dataFolder, "HelpContent");
            CodesTables = configuration["CodesTables"] ?? Path.Combine(dataFolder, "CodesTables");
            Register = configuration["Register"] ?? Path.Combine(dataFolder, "BusinessRegister.json");
            UserSubject = configuration["UserSubject"] ?? "https://identity.example/identities/1001";
            UserTfn = configuration["UserTfn"] ?? "123456782";
            IdentityStrength = configuration["IdentityStrength"] ?? "ip2";
        }

        /// <summary>
        /// The loopback port (default 5080).
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// The folder that keeps what the server is sent: feedback and the issued
        /// credentials (default ~/.pribeza-servers).
        /// </summary>
        public string Data { get; }

        /// <summary>
        /// The folder of help content files (default the app's bundled PRIBEZA.App/src/HelpContent).
        /// </summary>
        public string HelpContent { get; }

        /// <summary>
        /// The folder of codes table files (default Data/CodesTables beside the server).
        /// </summary>
        public string CodesTables { get; }

        /// <summary>
        /// The business register data file (default Data/BusinessRegister.json beside the server).
        /// </summary>
        public string Register { get; }

        /// <summary>
        /// The subject of the user who signs in.
        /// </summary>
        public string UserSubject { get; }

        /// <summary>
        /// The signed-in user's tax file number, the access token's tfn claim.
        /// </summary>
        public string UserTfn { get; }

        /// <summary>
        /// The identity proofing level of a sign-in (ip1, ip2 or ip3), carried in the acr claim.
        /// </summary>
        public string IdentityStrength { get; }

        /// <summary>
        /// The app's bundled help content folder, found above the server's folder, or null.
        /// </summary>
        private static string FindBundledHelpContent()
        {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                var path = Path.Combine(folder.FullName, "PRIBEZA.App", "src", "HelpContent");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }
    }
}
