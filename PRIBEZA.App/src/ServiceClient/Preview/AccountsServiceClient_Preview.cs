/*
 * Answers the accounts client interface from embedded sample resources instead of the network;
 * each method only turns its arguments into a resource name for the preview base.
 */
using System.Threading.Tasks;
using PRIBEZA.App.ServiceClient.Interfaces;
using System.Net.Http;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class AccountsServiceClient_Preview : BaseServiceClient_Preview, IAccountsServiceClient
    {
        public async Task<HttpResponseMessage> GetAccountListBalanceSummary(int recordStartNumber = 1)
        {
            // recordStartNumber picks the file, so 1 reads
            // Accounts.account_balance_summaries_1.json. A page with no matching resource makes
            // the base throw NotImplementedException.
            return await GetResponse(string.Format("Accounts.account_balance_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            return await GetResponse(string.Format("Accounts.account_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetRolesListBalanceSummary(string clientAccountIdentifier)
        {
            // Each account identifier needs its own embedded sample file.
            return await GetResponse($"Accounts.role_balance_summaries_{clientAccountIdentifier}.json");
        }

        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            return await GetResponse($"Accounts.role_summaries_{clientAccountIdentifier}.json");
        }
    }
}
