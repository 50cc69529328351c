/*
 * Reads the signed-in client's detail records: account and role summaries, names, client details,
 * addresses and the FIA list. Each is a single GET against the authenticated base URL. Every
 * method puts its filter inside single quotes and sets the Accept version that its endpoint
 * expects. All of them pass through a shared helper that adds the MyDetails app-details header and
 * sends with the authentication flag set and a timeout of 100.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class DetailsServiceClient : BaseServiceClient, IDetailsServiceClient
    {
        /// <summary>
        /// The filter fixes the page size at 250 and inserts recordStartNumber unchanged. A caller
        /// reading more than 250 accounts must therefore pass a later start on each call; with no
        /// argument the start is 1.
        /// </summary>
        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            var request = new HttpRequestMessage(HttpMethod.Get,
                                                 $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AccountSummaries?Filter='clientAccountTypeDetails[0].clientAccountTypeCode=140,clientAccountTypeDetails[1].clientAccountTypeCode=6,pagination.pageSizeNumber=250,pagination.recordStartNumber={recordStartNumber}'");
            // This endpoint is asked for version 3, while the other methods here ask for version 1
            // or 2.
            request.Headers.Add("Accept", "application/json; version=3");

            return await SendRequest(request, "Account Summaries");
        }

        /// <summary>
        /// clientAccountIdentifier is inserted into the path exactly as given, with no encoding
        /// applied here.
        /// </summary>
        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}" +
                                                                 $"/Accounts/{clientAccountIdentifier}/RoleSummaries?Filter='roleTypes[0].clientRoleTypeCode=5'");
            request.Headers.Add("Accept", "application/json; version=1");

            return await SendRequest(request, "Role Summaries");
        }

        public async Task<HttpResponseMessage> GetClientNames()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/ClientNames?Filter='clientNameSearchKeys[0].clientNameTypeCode=5'");

            request.Headers.Add("Accept", "application/json; version=1");

            return await SendRequest(request, "Client Names");
        }

        public async Task<HttpResponseMessage> GetClientDetails()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/ClientDetails");

            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Client Details");
        }

        public async Task<HttpResponseMessage> GetAddressList()
        {
            // The filter asks for records 0 through 999 in a single call, so there is no paging
            // parameter.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/AddressList?Filter='inModeCode=C,Pagination.startRecord=0,Pagination.endRecord=999'");

            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Address List");
        }

        public async Task<HttpResponseMessage> GetFIAList()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/FIAList?Filter='inModeCode=C,usageTypeCode=10,clientAccountDetails[0].clientAccountTypeCode=140,clientAccountDetails[1].clientAccountTypeCode=6'");

            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "FIA List");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_MyDetails", null, null, null, true);

            // The flag true and the timeout 100 hold for every request in this class, because all
            // of them end here.
            return await SendRequest(request, logName, true, 100);
        }
    }
}
