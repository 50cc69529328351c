/*
 * Posts deductions data for the current client to two authenticated endpoints: the upload and its
 * validation results. Both public methods go through one private helper. It sets JSON headers and
 * the app-details header, serializes the model with fixed culture, date and null settings, and
 * hands the request to the base client with the authentication flag on and a timeout taken from
 * Settings.
 */
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using Newtonsoft.Json;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class DeductionsServiceClient : BaseServiceClient, IDeductionsServiceClient
    {
        public async Task<HttpResponseMessage> PostToDeductionsUpload(AddDeductionsRequestModel uploadRequest)
        {
            return await SendRequest($"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/Tools/MyDeductions", "myDeductions Upload", uploadRequest, Settings.DeductionsUploadTimeout);
        }

        public async Task<HttpResponseMessage> PostToValidationResults(AddDeductionsRequestModel validationRequest, bool isConfirmation)
        {
            // Confirmation calls use the upload-confirmation timeout; every other validation call
            // uses the eligibility timeout.
            double timeout = isConfirmation ? Settings.DeductionsUploadConfirmationTimeout : Settings.DeductionsEligibilityTimeout;

            return await SendRequest($"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/Tools/MyDeductions/ValidationResults", "myDeductions Upload Validation", validationRequest,
                                     timeout);
        }

        private async Task<HttpResponseMessage> SendRequest(string requestURL, string logName, AddDeductionsRequestModel data, double timeout)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, requestURL);

            request.Headers.Add("Accept", "application/json;Version=1");
            request.Headers.Add("ContentType", "application/json");

            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_MDUpload", null, null, null, false);

            // DateTimes are converted to local time and written as yyyy-MM-dd under the en-AU
            // culture, and null properties are left out of the body entirely.
            var json = JsonConvert.SerializeObject(data, new JsonSerializerSettings
            {
                Culture = new CultureInfo("en-AU"),
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                DateFormatString = "yyyy-MM-dd",
                NullValueHandling = NullValueHandling.Ignore
            });

            // The body is attached only when the JSON is non-empty; otherwise the POST is sent
            // with no content.
            if (!string.IsNullOrEmpty(json))
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            return await SendRequest(request, logName, true, timeout);
        }
    }
}
