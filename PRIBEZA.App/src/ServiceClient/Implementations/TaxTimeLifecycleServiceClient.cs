/*
 * Gathers tax-time data for the signed-in client: assessment documents, payroll summaries, prefill
 * data, lodgment progress and linked clients. It also POSTs a non-lodgment advice for validation.
 * Each method builds its own authenticated URL and chooses its Accept version. All of them finish
 * in a shared helper that adds the TaxTimeLifeCycle app-details header and sends with the
 * authentication flag set and a timeout of 100.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Models.Services;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Globalization;
using System.Text;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class TaxTimeLifecycleServiceClient : BaseServiceClient, ITaxTimeLifecycleServiceClient
    {
        public async Task<HttpResponseMessage> GetNoticeOfAssessment(string documentId)
        {
            // No Accept header is set for this document request, and documentId is inserted into
            // the path as given.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/Clients/TFN/{ClientIdentifier}/documents/{documentId}");

            return await SendRequest(request, "Get Notice of Assessment");
        }

        /// <summary>
        /// EmploymentServiceClient asks the same endpoint for version 1 with six special
        /// indicators; this method filters by year alone and asks for version 2.
        /// </summary>
        public async Task<HttpResponseMessage> GetPayrollSummaries(int year)
        {
            var request = new HttpRequestMessage(HttpMethod.Get,
                                       $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/PayrollSummaries" +
                                       $"?Filter='" +
                                       $"accountPeriodAccountingYear={year}" +
                                       $"'");

            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Get Payroll Summaries");
        }

        public async Task<HttpResponseMessage> GetPrefillData(int year)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/" +
                                                                 $"IITRPrefillSummary/{year}");
            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Get Prefill Data");
        }

        public async Task<HttpResponseMessage> GetProgressOfReturn(int year)
        {
            // year is the year in which the financial year ends. For 2023 the filter runs from
            // FormPeriodBeginDate=1-7-2022 to FormPeriodEndDate=30-6-2023, written day-month-year
            // with no zero padding.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/" +
                                                                 $"LodgmentOutcomeViews?Filter='" +
                                                                 $"FormPeriodBeginDate=1-7-{(year - 1)}," +
                                                                 $"FormPeriodEndDate=30-6-{year}" +
                                                                 $"'");

            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Get Progress of Return");
        }

        public async Task<HttpResponseMessage> GetClientLinkList()
        {
            // Both limits ask for at most 200 records fetched and returned, and there is no start
            // parameter for a later page.
            var request = new HttpRequestMessage(HttpMethod.Get, $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/" +
                                                                 $"ClientLinks?Filter='" +
                                                                 $"inModeCode=Y," +
                                                                 $"clientLinkTypeCode=101," +
                                                                 $"start.maxRecordsFetch=200," +
                                                                 $"start.maxNumRecordReturn=200" +
                                                                 $"'");
            request.Headers.Add("Accept", "application/json; version=2");

            return await SendRequest(request, "Get Client List");
        }

        public async Task<HttpResponseMessage> GetNonLodgmentAdvice(UpdateRnnFrnnForNlaRequestModel data)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, AuthenticatedBaseUrl + "/api/v1/Clients/TFN/" + ClientIdentifier + "/ChangeOfLodgmentNotRequired/ValidationResults");

            request.Headers.Add("Accept", "application/json; version=1");
            request.Headers.Add("ContentType", "application/json");

            // Uses the same settings as the deductions upload: en-AU culture, local-time dates
            // written as yyyy-MM-dd, and null properties omitted.
            var json = JsonConvert.SerializeObject(data, new JsonSerializerSettings { Culture = new CultureInfo("en-AU"), DateTimeZoneHandling = DateTimeZoneHandling.Local, DateFormatString = "yyyy-MM-dd", NullValueHandling = NullValueHandling.Ignore });

            // Content is attached only when the serialized JSON is non-empty.
            if (!string.IsNullOrEmpty(json))
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            // Logged under the fixed name TaxTimeLifeCycle rather than a name specific to this
            // call.
            return await SendRequest(request, "TaxTimeLifeCycle");
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName)
        {
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_TaxTimeLifeCycle", null, null, null, true);

            return await SendRequest(request, logName, true, 100);
        }
    }
}
