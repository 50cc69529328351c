/*
 * Answers the agent-details interface from fixed embedded samples; only the account summaries call
 * varies its file, by page number.
 */
using System.Threading.Tasks;
using PRIBEZA.App.ServiceClient.Interfaces;
using System.Net.Http;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class AgentDetailsServiceClient_Preview : BaseServiceClient_Preview, IAgentDetailsServiceClient
    {
        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            // For example, recordStartNumber 1 reads AgentDetails.account_summaries_1.json.
            return await GetResponse(string.Format("AgentDetails.account_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetChannelPreferenceList()
        {
            return await GetResponse($"AgentDetails.channel_preferences.json");
        }

        public async Task<HttpResponseMessage> GetClientLinkList(string clientLinkTypeCodeParam)
        {
            // The link type is ignored; every call reads the same client links sample.
            return await GetResponse($"AgentDetails.client_links.json");
        }
    }
}
