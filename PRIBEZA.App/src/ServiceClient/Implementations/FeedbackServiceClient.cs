/*
 * Submits user feedback as JSON and chooses the endpoint by whether the user is authenticated: the
 * client-scoped URL when signed in, a generic one otherwise. The same authentication state is
 * passed on as the flag to the base client, so the URL and the send mode match. A User-Agent
 * header is built from the device manufacturer and model, cut to at most 50 characters.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ServiceClient.Interfaces;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class FeedbackServiceClient : BaseServiceClient, IFeedbackServiceClient
    {
        public async Task<HttpResponseMessage> SendUserFeedback(SendUserFeedbackRequestModel sendUserFeedbackRequestModel)
        {
            // Read once, so the URL chosen here and the flag passed at the end always come from
            // the same value.
            bool isAuthenticated = ServiceUtilities.Authentication.IsAuthenticated;

            var url = isAuthenticated
                          ? $"{AuthenticatedBaseUrl}/api/v1/Clients/TFN/{ClientIdentifier}/UserFeedback"
                          : $"{UnauthenticatedBaseUrl}/api/v1/UserFeedback";

            var userAgent = GetUserAgent();

            var request = new HttpRequestMessage(HttpMethod.Post, url);

            request.Headers.Add("User-Agent", userAgent);
            request.Headers.Add("Accept", "application/json");

            var data = JsonConvert.SerializeObject(sendUserFeedbackRequestModel);
            var content = new StringContent(data, Encoding.UTF8, "application/json");

            request.Content = content;

            return await SendRequest(request, "Submit Feedback", isAuthenticated);
        }

        private string GetUserAgent()
        {
            // rejectRegex runs first so that removed characters cannot leave separators next to
            // each other. For example, "Acme, Inc." becomes "Acme, Inc" and then "Acme_Inc", and
            // model "X 10" becomes "X_10", giving "Acme_Inc_X_10".
            Regex trimmingRegex = new Regex(@"[\s,_]+");
            Regex rejectRegex = new Regex(@"[^A-Za-z0-9\s,_]+");

            // Get the 'manufacturer' string
            var manufacturer = ServiceUtilities.DeviceInfo.Manufacturer.Replace(rejectRegex, "").Replace(trimmingRegex, "_");

            // Get the 'model' string
            var model = ServiceUtilities.DeviceInfo.Model.Replace(rejectRegex, "").Replace(trimmingRegex, "_");

            // Concatenate them
            var deviceTypeString = (manufacturer + "_" + model).Trim('_');

            // If string too long (>50 chars), try just the model
            if (deviceTypeString.Length > 50)
            {
                // The model alone may still be longer than 50 characters; the truncation below
                // handles that case.
                deviceTypeString = model.Trim('_');
            }

            // If string is still empty, use device idiom as no other info is available
            if (deviceTypeString.IsNullOrEmpty())
            {
                // Reached when both strings clean down to nothing, or when the combined string was
                // too long and the model alone is empty.
                deviceTypeString = ServiceUtilities.DeviceInfo.Idiom.ToString();
            }

            // If string is still too long, truncate
            if (deviceTypeString.Length > 50)
            {
                deviceTypeString = deviceTypeString.Substring(0, 50);
            }

            return deviceTypeString;
        }

        private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage request, string logName, bool isAuthenticated)
        {
            HttpUtilities.AddPribezaApplicationDetailsHeader(request, "PRIBEZAMobileApp_Feedback", null, null, null, false);

            return await SendRequest(request, logName, isAuthenticated, 100);
        }
    }
}
