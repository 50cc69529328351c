using System.Net.Http;
using PRIBEZA.App.Session.Utilities;
using DeviceUtilities = PRIBEZA.App.Auth.Utilities.DeviceUtilities;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// Copies the PribezaAuthenticationSessionId cookie for this uri into PribezaCsrfHeader.
        /// Without that cookie no header is added. Each call adds the value again.
        /// </summary>
        internal static void AddPribezaCsrfHeader(this HttpRequestMessage request)
        {
            var authSessionId = Session.CookieContainer.GetCookie(request.RequestUri, "PribezaAuthenticationSessionId");

            if (authSessionId != null)
            {
                request.Headers.Add("PribezaCsrfHeader", authSessionId.Value);
            }
        }

        /// <summary>
        /// A null argument gets its default. consumerType stays null on a device that is none of
        /// the three platforms. The header looks like
        /// "consumerType=IOSAPP,softwareProductName=PRIBEZAMobileApp,softwareProductVersion=…,softwareOrganisationName=PRIBEZA",
        /// with ",CodeValues=true" added when useCodesTable is set.
        /// </summary>
        internal static void AddPribezaApplicationDetailsHeader(this HttpRequestMessage request, string softwareProductName, string consumerType = null, string softwareProductVersion = null, string softwareOrganisationName = null, bool useCodesTable = false)
        {
            if (consumerType == null)
            {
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
                softwareProductVersion = ServiceUtilities.AppInfo.VersionString;
            }
            if (softwareOrganisationName == null)
            {
                softwareOrganisationName = "PRIBEZA";
            }

            var applicationDetails = $"consumerType={consumerType},softwareProductName={softwareProductName},softwareProductVersion={softwareProductVersion},softwareOrganisationName={softwareOrganisationName}";

            if (useCodesTable)
            {
                applicationDetails += $",CodeValues=true";
            }

            request.Headers.Add("Application-Details", applicationDetails);
        }
    }
}
