/*
 * Uploads a container of diagnostic logs as JSON to the App Center log ingestion endpoint. The app
 * and the install are identified through request headers.
 */
using System.Net.Http;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Models.Diagnostics;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class DiagnosticsServiceClient : BaseServiceClient, IDiagnosticsServiceClient
    {
        public async Task<HttpResponseMessage> UploadLogs(string appSecret, string installID, LogContainer logs)
        {
            // Null properties are omitted from the serialized log payload.
            var requestJson = JsonConvert.SerializeObject(logs, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });

            var request = new HttpRequestMessage(HttpMethod.Post, "https://in.appcenter.ms/logs?Api-Version=1.0.0")
            {
                Content = new StringContent(requestJson, Encoding.UTF8, "application/json")
            };

            request.Headers.Add("App-Secret", appSecret);
            request.Headers.Add("Install-ID", installID);

            // Sent with the flag false and a timeout of 100. The App-Secret and Install-ID headers
            // carry the identification.
            return await SendRequest(request, "App Center Log", false, 100);
        }
    }
}
