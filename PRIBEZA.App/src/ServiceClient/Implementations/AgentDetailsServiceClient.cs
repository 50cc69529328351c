/*
 * Builds the agent-details GET requests for the signed-in client: account summaries, channel
 * preferences and client links, each on the authenticated host with a versioned JSON Accept
 * header. All of them pass through the private SendRequest, which adds the agent-details
 * application tag and sends with authentication and a 100-second timeout.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class AgentDetailsServiceClient : BaseServiceClient, IAgentDetailsServiceClient
    {
        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            // Same paged account summaries request as the other clients, with 250 records per page
            // starting at recordStartNumber.
            var request = new HttpRequestMessage(HttpMethod.Get,
               $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountSummaries?Filter='pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=3");

            return await this.SendRequest(request, "Account Summaries");
        }

        public async Task<HttpResponseMessage> GetChannelPreferenceList()
        {
            // Only preferences with one fixed status code are requested.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/ChannelPreferences?Filter='preferenceStatusCode=5'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=1");

            return await this.SendRequest(request, "Channel Preference List");
        }

        public async Task<HttpResponseMessage> GetClientLinkList(string clientLinkTypeCodeParam)
        {
            // The link type comes from the caller; both the fetch limit and the return limit are
            // fixed at 200 records.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/ClientLinks?Filter='clientLinkTypeCode={clientLinkTypeCodeParam},start.maxRecordsFetch=200,start.maxNumRecordReturn=200'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=2");

            return await this.SendRequest(request, "Client Link List");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            // The tag is added before the base send so that it is part of the outgoing request.
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_AgentDetails");
            return await SendRequest(request, logName, true, timeout: 100.0);
        }
    }
}
