/*
 * Fetches payroll summaries for the signed-in client for one accounting year, restricted by a
 * fixed list of six special indicators. The GET is sent through a helper that adds the Employment
 * app-details header and uses the authentication flag with a timeout of 100.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class EmploymentServiceClient : BaseServiceClient, IEmploymentServiceClient
    {
        /// <summary>
        /// financialYear goes into accountPeriodAccountingYear unchanged. With no argument the
        /// filter carries 0, and nothing here checks the value's range.
        /// </summary>
        public async Task<HttpResponseMessage> GetPayrollSummaries(int financialYear = 0)
        {
            var request = new HttpRequestMessage(HttpMethod.Get,
                                       $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/PayrollSummaries" +
                                       $"?Filter='" +
                                       $"accountPeriodAccountingYear={financialYear}," +
                                       $"specialIndicators[0].specialIndicator=4607," +
                                       $"specialIndicators[1].specialIndicator=4600," +
                                       $"specialIndicators[2].specialIndicator=2960," +
                                       $"specialIndicators[3].specialIndicator=2159," +
                                       $"specialIndicators[4].specialIndicator=4204," +
                                       $"specialIndicators[5].specialIndicator=4250" +
                                       $"'");


            // Version 1 of the payload is requested. TaxTimeLifecycleServiceClient asks the same
            // endpoint for version 2, filtered by year alone.
            request.Headers.Add("Accept", "application/json; version=1");

            return await SendRequest(request, "Payroll Summaries");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_Employment", null, null, null, true);

            return await SendRequest(request, logName, true, 100);
        }
    }
}
