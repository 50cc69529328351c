/*
 * Downloads help content from the unauthenticated host named by the EnvironmentAttribute on
 * Settings.HelpContentConfigurationLevel. It fetches the Configuration.json file and individual
 * files by name. Both are plain GETs sent with the flag false and a timeout of 100.
 */
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ServiceClient.Interfaces;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class HelpContentServiceClient : BaseServiceClient, IHelpContentServiceClient
    {
        public async Task<HttpResponseMessage> GetHelpConfiguration()
        {
            // The URL is joined with Path.Combine, so the separator placed between host and file
            // name is whatever that method inserts on the running platform.
            var request = new HttpRequestMessage(HttpMethod.Get,
                                                 Path.Combine(Settings.HelpContentConfigurationLevel
                                                                      .GetAttributeOfType<EnvironmentAttribute>()
                                                                      .UnauthenticatedHost, "Configuration.json"));

            return await SendRequest(request, "Help Content Configuration");
        }

        public async Task<HttpResponseMessage> GetHelpContent(string fileName)
        {
            // Path.Combine returns the second argument alone when it is rooted, so a rooted
            // fileName would replace the host. Such names are rejected with an ArgumentException
            // that carries no message.
            if (Path.IsPathRooted(fileName))
            {
                throw new ArgumentException();
            }

            var request = new HttpRequestMessage(HttpMethod.Get,
                                                 Path.Combine(Settings.HelpContentConfigurationLevel
                                                                      .GetAttributeOfType<EnvironmentAttribute>()
                                                                      .UnauthenticatedHost, fileName));

            return await SendRequest(request, "Help Content");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            return await SendRequest(request, logName, false, 100);
        }
    }
}
