/*
 * Helpers for building outgoing HTTP requests: one attaches a JSON body and the other adds the
 * Application-Details header. AddJsonContent sets Content only when serialization yields text.
 * AddPribezaApplicationDetailsHeader swaps each null argument for a default, then joins all four
 * values into one header. The two touch different parts of the request, so they can be called in
 * either order.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System.Net.Http;
    using System.Text;
    using Newtonsoft.Json;
    using PRIBEZA.App.Auth.Utilities;
    using static PRIBEZA.App.Auth.Utilities.ServiceUtilities;

    internal static class HttpRequestMessageExtensions
    {
        internal static void AddJsonContent<T>(this HttpRequestMessage request, T data)
        {
            // A null body still serializes to "null" and is sent as JSON.
            var json = JsonConvert.SerializeObject(data);

            // When this check fails, the request keeps whatever Content it already had.
            if (!string.IsNullOrWhiteSpace(json))
            {
                // Replaces any existing content, and the Content-Type becomes application/json
                // with a UTF-8 charset.
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
        }

        /// <summary>
        /// Null arguments fall back to defaults. consumerType follows the platform and stays null
        /// when no platform check holds, which leaves "consumerType=" empty.
        /// </summary>
        internal static void AddPribezaApplicationDetailsHeader(
            this HttpRequestMessage request,
            string softwareProductName,
            string consumerType = null,
            string softwareProductVersion = null,
            string softwareOrganisationName = null)
        {
            if (consumerType == null)
            {
                // Android is tested first, then iOS, then unknown, so the first check that holds
                // sets the value.
                if (DeviceUtilities.IsAndroid)
                {
                    consumerType = "ANDAPP";
                }
                else if (DeviceUtilities.IsIOS)
                {
                    consumerType = "IOSAPP";
                }
                else if (DeviceUtilities.IsUnknown)
                {
                    consumerType = "UNITTESTAPP";
                }
            }

            if (softwareProductName == null)
            {
                softwareProductName = "PRIBEZAMobileApp";
            }

            if (softwareProductVersion == null)
            {
                // Read from AppInfo on every call, so it reflects the running app's version.
                softwareProductVersion = AppInfo.VersionString;
            }

            if (softwareOrganisationName == null)
            {
                softwareOrganisationName = "PRIBEZA";
            }

            // Comma-separated key=value pairs, for example
            // "consumerType=ANDAPP,softwareProductName=PRIBEZAMobileApp,…".
            var headerValue = $"consumerType={consumerType}," +
                              $"softwareProductName={softwareProductName}," +
                              $"softwareProductVersion={softwareProductVersion}," +
                              $"softwareOrganisationName={softwareOrganisationName}";

            // Calling this twice on one request adds a second value rather than replacing the
            // first.
            request.Headers.Add("Application-Details", headerValue);
        }
    }
}
