/*
 * Queries the public business register's XML search service by ABN, by ASIC number or by name.
 * Each search builds a URL-encoded query string and a fixed absolute URL, not one of the app's
 * configured hosts. All three go through the private SendRequest, which uses the unauthenticated
 * base send with a 100-second timeout, throws on any non-success status, and deserialises the XML
 * reply into a Payload.
 */
using PRIBEZA.App.Models.ABNLookup;
using PRIBEZA.App.ServiceClient.Interfaces;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;

namespace PRIBEZA.App.ServiceClient.Implementations
{
    public class ABNLookupServiceClient : BaseServiceClient, IABNLookupServiceClient
    {
        /// <summary>
        /// Added to every query string as authenticationGuid, in all three searches.
        /// </summary>
        private const string
            AUTHENTICATION_GUID = "YOUR-ABR-AUTHENTICATION-GUID";

        public async Task<Payload> SearchByABN(string searchString)
        {
            // ParseQueryString on an empty string gives an empty collection whose ToString
            // URL-encodes each pair, so callers need not escape searchString or name.
            var queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString.Add("searchString", searchString);
            // Historical details are always requested, for both the ABN and the ASIC search.
            queryString.Add("includeHistoricalDetails", "Y");
            queryString.Add("authenticationGuid", AUTHENTICATION_GUID);

            string url = "https://abr.business.gov.au/abrxmlsearch/AbrXmlSearch.asmx/SearchByABNv201205?" + queryString.ToString();

            return await SendRequest(url, "Search By ABN");
        }

        public async Task<Payload> SearchByASIC(string searchString)
        {
            var queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString.Add("searchString", searchString);
            queryString.Add("includeHistoricalDetails", "Y");
            queryString.Add("authenticationGuid", AUTHENTICATION_GUID);

            string url = "https://abr.business.gov.au/abrxmlsearch/AbrXmlSearch.asmx/SearchByASICv201205?" + queryString.ToString();

            return await SendRequest(url, "Search By ASIC");
        }

        public async Task<Payload> SearchByName(string name, string postCode = "", NameTypeFilter nameTypeFilter = NameTypeFilter.All, StateFilter stateFilter = StateFilter.All)
        {
            var queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString.Add("name", name);
            queryString.Add("postcode", postCode);

            // Each name-type flag is Y when it matches the filter or the filter is All. For
            // example, TradingName sends legalName=N, tradingName=Y and businessName=N.
            queryString.Add("legalName", (nameTypeFilter == NameTypeFilter.LegalName || nameTypeFilter == NameTypeFilter.All) ? "Y" : "N");
            queryString.Add("tradingName", (nameTypeFilter == NameTypeFilter.TradingName || nameTypeFilter == NameTypeFilter.All) ? "Y" : "N");
            queryString.Add("businessName", (nameTypeFilter == NameTypeFilter.BusinessName || nameTypeFilter == NameTypeFilter.All) ? "Y" : "N");

            // State flags follow the same rule. StateFilter.VIC sends VIC=Y and N for the other
            // seven states, while All sends Y for all eight.
            queryString.Add("NSW", (stateFilter == StateFilter.NSW || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("SA", (stateFilter == StateFilter.SA || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("ACT", (stateFilter == StateFilter.ACT || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("VIC", (stateFilter == StateFilter.VIC || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("WA", (stateFilter == StateFilter.WA || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("NT", (stateFilter == StateFilter.NT || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("QLD", (stateFilter == StateFilter.QLD || stateFilter == StateFilter.All) ? "Y" : "N");
            queryString.Add("TAS", (stateFilter == StateFilter.TAS || stateFilter == StateFilter.All) ? "Y" : "N");

            queryString.Add("authenticationGuid", AUTHENTICATION_GUID);
            // Search width, minimum score and result limit are fixed here and cannot be set by
            // callers.
            queryString.Add("searchWidth", "Typical");
            queryString.Add("minimumScore", "90");
            queryString.Add("maxSearchResults", "250");

            string url = "https://abr.business.gov.au/abrxmlsearch/AbrXmlSearch.asmx/ABRSearchByNameAdvancedSimpleProtocol2012?" + queryString.ToString();
            return await SendRequest(url, "Search By Name");
        }

        private async Task<Payload> SendRequest(string url, string logName)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);

            // isAuthenticated is false, so no source query parameter is added and no user is
            // required.
            var response = await SendRequest(request, logName, false, timeout: 100.0);

            // The base send returns non-SOAP error statuses instead of throwing, so this turns
            // them into HttpRequestException. SOAP faults have already thrown ISFException.
            response.EnsureSuccessStatusCode();

            var stream = await response.Content.ReadAsStreamAsync();
            var serializer = new XmlSerializer(typeof(Payload));

            // as yields null instead of throwing if the deserialised object is not a Payload.
            return serializer.Deserialize(stream) as Payload;
        }
    }
}
