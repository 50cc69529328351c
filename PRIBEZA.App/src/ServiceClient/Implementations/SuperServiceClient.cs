/*
 * Fetches the signed-in client's superannuation summaries and mobile task codes as authenticated
 * GETs, each asking for version 1 JSON. A shared helper adds the Super app-details header and
 * sends with the authentication flag set and a timeout of 100.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class SuperServiceClient : BaseServiceClient, ISuperServiceClient
    {
        public async Task<HttpResponseMessage> GetSuperannuationSummaries()
        {
            // The filter is a fixed set of Y/N switches plus modeCode=001, joined by commas inside
            // single quotes. It takes no input, so every call sends the same query for the current
            // client.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/" +
                                                                 $"{ClientIdentifier}/SuperannuationSummaries" +
                                                                 $"?Filter='" +
                                                                 $"superannuationMembershipRequiredIndicator=Y," +
                                                                 $"lostMemberRegisterRequiredIndicator=N," +
                                                                 $"superannuationHoldingAccountSpecialAccountIndicator=Y," +
                                                                 $"superannuationCoContributionRequiredIndicator=Y," +
                                                                 $"superannuationGuaranteeRequiredIndicator=Y," +
                                                                 $"unclaimedSuperannuationMoneyRequiredIndicator=Y," +
                                                                 $"lowIncomeSuperannuationContributionRequiredIndicator=Y," +
                                                                 $"excludeOutwardRolloverNotPermittedIndicator=N," +
                                                                 $"capExceededFormRequiredIndicator=Y," +
                                                                 $"totalSuperannuationBalanceRequiredIndicator=Y," +
                                                                 $"modeCode=001" +
                                                                 $"'");

            request.Headers.Add("Accept", "application/json; version=1");

            return await SendRequest(request, "Superannuation Summaries");
        }

        public async Task<HttpResponseMessage> GetTaskCodes()
        {
            // The MOBILE segment is fixed in the path; only the client identifier changes between
            // calls.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/TasksMobileApp/MOBILE");

            request.Headers.Add("Accept", "application/json; version=1");

            return await SendRequest(request, "Task codes");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            // Unlike the Details and TaxTimeLifecycle helpers, this one passes false as the last
            // argument of the header call. Every request in the class goes through here, so each
            // request gets the header once.
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_Super", null, null, null, false);

            return await SendRequest(request, logName, true, 100);
        }
    }
}
