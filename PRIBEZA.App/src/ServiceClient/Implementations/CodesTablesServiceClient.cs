/*
 * Fetches a named codes table with a GET. The enum value chooses both the URL path, through its
 * Path attribute, and the log name. The request then goes to the base client with the flag false
 * and a timeout of 100.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ServiceClient.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class CodesTablesServiceClient : BaseServiceClient, ICodesTablesServiceClient
    {
        /// <summary>
        /// Optional environment override. When it is null, each call reads App.Environment at that
        /// moment.
        /// </summary>
        private readonly Environment? _environment;

        public CodesTablesServiceClient(Environment? environment = null)
        {
            _environment = environment;
        }

        public async Task<HttpResponseMessage> GetCodesTable(CodesTableName codesTableName)
        {
            var environment = _environment ?? App.Environment;

            // The URL is the codes-table base URL with the enum value's PathAttribute path
            // appended by plain concatenation, so any separator must already be part of one of the
            // two strings.
            var request = new HttpRequestMessage(HttpMethod.Get, environment.GetCodesTableBaseUrl() + codesTableName.GetAttributeOfType<Attributes.PathAttribute>()
                                                                                                                     .Path);

            request.AddSourceQueryParameter();

            return await SendRequest(request, codesTableName.ToString());
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            return await SendRequest(request, logName, false, 100);
        }
    }
}
