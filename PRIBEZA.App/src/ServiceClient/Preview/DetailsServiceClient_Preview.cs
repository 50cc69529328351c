/*
 * Answers the details interface from embedded samples. Account and role summaries pick a file by
 * page number or account identifier; the other four calls always read one fixed file each.
 */
using System.Threading.Tasks;
using System.Net.Http;
using PRIBEZA.App.ServiceClient.Interfaces;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class DetailsServiceClient_Preview : BaseServiceClient_Preview, IDetailsServiceClient
    {
        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            // recordStartNumber 1 reads Details.account_summaries_1.json.
            return await GetResponse(string.Format("Details.account_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            // Needs a role summaries file named after each account identifier that is used.
            return await GetResponse($"Details.role_summaries_{clientAccountIdentifier}.json");
        }

        public async Task<HttpResponseMessage> GetClientNames()
        {
            return await GetResponse($"Details.client_names.json");
        }

        public async Task<HttpResponseMessage> GetClientDetails()
        {
            return await GetResponse($"Details.client_details.json");
        }

        public async Task<HttpResponseMessage> GetAddressList()
        {
            return await GetResponse($"Details.address_list.json");
        }

        public async Task<HttpResponseMessage> GetFIAList()
        {
            return await GetResponse($"Details.fia_list.json");
        }
    }
}
