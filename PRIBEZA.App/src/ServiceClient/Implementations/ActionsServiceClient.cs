/*
 * Builds the action-related GET requests for the signed-in client on the authenticated host:
 * lodgment views, account balance summaries, account summaries and role summaries. Each returns
 * the raw response. All of them pass through the private SendRequest, which adds the actions
 * application-details tag and sends with authentication and a 100-second timeout.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;
using static PRIBEZA.App.Extensions.IntegerExtensions;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class ActionsServiceClient : BaseServiceClient, IActionsServiceClient
    {
        public async Task<HttpResponseMessage> GetLodgmentViews()
        {
            // The filter asks only for lodgments with one fixed status code.
            var request = new HttpRequestMessage(HttpMethod.Get,
              $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/LodgmentViews?Filter='lodgmentStatusDetails[0].lodgmentStatusCode=20'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=1");

            return await this.SendRequest(request, "Lodgment Views");
        }

        public async Task<HttpResponseMessage> GetAccountBalanceSummaries(int recordStartNumber = 1)
        {
            // Same endpoint, page size and Accept version as the accounts client's balance summary
            // call; only the application-details tag differs.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountBalanceSummaries?Filter='pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=2");

            return await this.SendRequest(request, "Account Balance Summaries");
        }

        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            // Paged like the balance summaries: 250 records from recordStartNumber, with Accept
            // version 3.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountSummaries?Filter='pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=3");

            return await this.SendRequest(request, "Account Summaries");
        }

        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            // Takes the account identifier from an earlier account summary call and limits results
            // to the same two role type codes as the accounts client.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get,
                $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/Accounts/{clientAccountIdentifier}/RoleSummaries?Filter='roleTypes[0].clientRoleTypeCode=533,roleTypes[1].clientRoleTypeCode=676'");
            request.Headers.Add(nameof(Constants.ServiceHeaderKeys.Accept), "application/json; version=1");

            return await this.SendRequest(request, "Role Summaries");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            // The tag is set before sending, so the request is marked as coming from the actions
            // area.
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_Actions");
            return await SendRequest(request, logName, true, timeout: 100.0);
        }
    }
}
