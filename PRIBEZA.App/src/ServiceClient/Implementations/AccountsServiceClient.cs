/*
 * Builds GET requests for the signed-in client's accounts and roles on the authenticated host and
 * returns the raw responses unparsed. Each request carries a versioned JSON Accept header, and the
 * version differs by endpoint. Every call goes through the private SendRequest, which tags the
 * request with the accounts application-details header and then uses the authenticated base send
 * with a 100-second timeout.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class AccountsServiceClient : BaseServiceClient, IAccountsServiceClient
    {
        public async Task<HttpResponseMessage> GetAccountListBalanceSummary(int recordStartNumber = 1)
        {
            // The page size is fixed at 250; callers page through results by passing a different
            // recordStartNumber, which defaults to 1.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountBalanceSummaries?Filter='pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            // nameof gives the literal header name Accept; only the version suffix changes between
            // endpoints.
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=2");

            return await this.SendRequest(request, "Account Summaries");
        }

        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountSummaries?Filter='pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=3");

            return await this.SendRequest(request, "Account Summaries");
        }

        public async Task<HttpResponseMessage> GetRolesListBalanceSummary(string clientAccountIdentifier)
        {
            // The two role type codes are fixed in the filter, so only those role types come back
            // for the given account.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/Accounts/{clientAccountIdentifier}/RoleBalanceSummaries?Filter='roleTypes[0].clientRoleTypeCode=533,roleTypes[1].clientRoleTypeCode=676'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=3");

            return await this.SendRequest(request, "Account Summaries");
        }

        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/Accounts/{clientAccountIdentifier}/RoleSummaries?Filter='roleTypes[0].clientRoleTypeCode=533,roleTypes[1].clientRoleTypeCode=676'");
            // Role summaries use Accept version 1, while role balance summaries use version 3.
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=1");

            return await this.SendRequest(request, "Role Summaries");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            // The tag must be added before the base send so that it goes out with the request.
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_Accounts");
            return await SendRequest(request, logName, true, timeout: 100.0);
        }
    }
}
