// Stands in for the public business register's XML search (abr.business.gov.au): the business
// number, company number and name searches, over the small register in Data/BusinessRegister.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// Searches the register file and answers in the register's XML. In the file a missing "to"
    /// date means current, written as 0001-01-01 as the register does.
    /// </summary>
    public class BusinessRegisterServer
    {
        #region Fields and Constructors
        private const string Host = "abr.business.gov.au";
        private const string Path = "/abrxmlsearch/AbrXmlSearch.asmx/";
        private const string Current = "0001-01-01";
        private static readonly XNamespace Ns = "http://abr.business.gov.au/ABRXMLSearch/";
        private static readonly string[] States = { "NSW", "SA", "ACT", "VIC", "WA", "NT", "QLD", "TAS" };

        private readonly Settings _settings;

        /// <summary>
        /// Reads the register from the file the settings name, at each search.
        /// </summary>
        public BusinessRegisterServer(Settings settings)
        {
            _settings = settings;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps the three searches the app makes.
        /// </summary>
        public void Map(WebApplication app)
        {
            app.MapGet(Path + "SearchByABNv201205", (HttpRequest request) => SearchByIdentifier(request, "ABN")).RequireHost(Host);
            app.MapGet(Path + "SearchByASICv201205", (HttpRequest request) => SearchByIdentifier(request, "ASIC")).RequireHost(Host);
            app.MapGet(Path + "ABRSearchByNameAdvancedSimpleProtocol2012", SearchByName).RequireHost(Host);
        }

        /// <summary>
        /// The full record of the business with this business number (ABN) or company number
        /// (ASIC), or the register's exception when the number is not valid or not found.
        /// </summary>
        private IResult SearchByIdentifier(HttpRequest request, string type)
        {
            var value = new string(((string)request.Query["searchString"] ?? string.Empty).Where(x => !char.IsWhiteSpace(x)).ToArray());
            var valid = type == "ABN" ? IsValidAbn(value) : IsValidAcn(value);
            var entity = valid ? Register().Cast<JsonElement?>().FirstOrDefault(x => Text(x.Value, type == "ABN" ? "abn" : "acn") == value) : null;

            var item = !valid ? Exception("Search text is not a valid ABN or ACN")
                       : entity == null ? Exception("No records found")
                       : BusinessEntity(entity.Value);

            return Payload(new XElement(Ns + "request", new XElement(Ns + "identifierSearchRequest",
                                                                     Element("identifierType", type),
                                                                     Element("identifierValue", value),
                                                                     Element("history", (string)request.Query["includeHistoricalDetails"] == "Y" ? "Y" : "N"))),
                           item);
        }

        /// <summary>
        /// Every name of the chosen kinds, of businesses in the chosen states and postcode, that
        /// scores at least the minimum score against the name searched for, best first and at
        /// most the maximum number of results.
        /// </summary>
        private IResult SearchByName(HttpRequest request)
        {
            var query = request.Query;
            bool Flag(string name) => !query.ContainsKey(name) || query[name] == "Y";

            var words = Words(query["name"]);
            var minimumScore = int.TryParse(query["minimumScore"], out var score) ? score : 1;
            var maximum = int.TryParse(query["maxSearchResults"], out var count) ? count : 200;
            var postcode = ((string)query["postcode"] ?? string.Empty).Trim();
            var anyState = !States.Any(query.ContainsKey);

            var records = (from entity in Register()
                           where (anyState || query[Text(entity, "state")] == "Y") && (postcode.Length == 0 || Text(entity, "postcode") == postcode)
                           from name in Names(entity)
                           where Flag(name.Kind == "legalName" || name.Kind == "mainName" ? "legalName" : name.Kind == "businessName" ? "businessName" : "tradingName")
                           let nameScore = Score(words, name.Text)
                           where nameScore > 0 && nameScore >= minimumScore
                           orderby nameScore descending, name.Text
                           select SearchResultsRecord(entity, name.Kind, name.Text, nameScore)).ToList();

            return Payload(new XElement(Ns + "request"),
                           new XElement(Ns + "searchResultsList",
                                        Element("numberOfRecords", Math.Min(records.Count, maximum)),
                                        records.Take(maximum)));
        }

        /// <summary>
        /// The register's answer document around the request and the answer's item.
        /// </summary>
        private IResult Payload(XElement request, XElement item)
        {
            var document = new XElement(Ns + "ABRPayloadSearchResults",
                                        request,
                                        new XElement(Ns + "response",
                                                     Element("dateTimeRetrieved", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)),
                                                     item));

            return Results.Text(document.ToString(), "text/xml; charset=utf-8");
        }

        /// <summary>
        /// A business's full record: numbers, status, type, GST, names, location and charity details.
        /// </summary>
        private static XElement BusinessEntity(JsonElement entity)
        {
            var from = Text(entity, "from");
            var to = Text(entity, "to");
            var cancelled = Text(entity, "status") == "Cancelled";
            var person = entity.TryGetProperty("person", out var value) ? value : (JsonElement?)null;
            var tradingNames = List(entity, "tradingNames");

            return new XElement(Ns + "businessEntity201205",
                                Element("recordLastUpdatedDate", Text(entity, "updated")),
                                new XElement(Ns + "ABN", Element("identifierValue", Text(entity, "abn")), Element("isCurrentIndicator", "Y")),
                                cancelled ? Period("entityStatus", "entityStatusCode", "Cancelled", DateTime.Parse(to).AddDays(1).ToString("yyyy-MM-dd"), null) : null,
                                Period("entityStatus", "entityStatusCode", "Active", from, cancelled ? to : null),
                                Text(entity, "acn") is string acn ? Element("ASICNumber", acn) : null,
                                new XElement(Ns + "entityType", Element("entityTypeCode", Text(entity, "typeCode")), Element("entityDescription", Text(entity, "type"))),
                                entity.TryGetProperty("gst", out var gst) ? gst.EnumerateArray().Select(x => Period("goodsAndServicesTax", null, null, Text(x, "from"), Text(x, "to"))) : null,
                                person == null
                                    ? Period("mainName", "organisationName", Text(entity, "name"), from, null)
                                    : new XElement(Ns + "legalName",
                                                   Element("givenName", Text(person.Value, "given")),
                                                   Element("otherGivenName", Text(person.Value, "otherGiven")),
                                                   Element("familyName", Text(person.Value, "family")),
                                                   Element("effectiveFrom", from),
                                                   Element("effectiveTo", Current)),
                                tradingNames.Take(1).Select(x => Period("mainTradingName", "organisationName", x, from, null)),
                                tradingNames.Skip(1).Select(x => Period("otherTradingName", "organisationName", x, from, null)),
                                new XElement(Ns + "mainBusinessPhysicalAddress",
                                             Element("stateCode", Text(entity, "state")),
                                             Element("postcode", Text(entity, "postcode")),
                                             Element("effectiveFrom", from),
                                             Element("effectiveTo", Current)),
                                Text(entity, "dgrFrom") is string dgrFrom ? new XElement(Ns + "dgrEndorsement", Element("endorsedFrom", dgrFrom), Element("endorsedTo", Current)) : null,
                                List(entity, "charityTypes").Select(x => Period("charityType", "charityTypeDescription", x, from, null)),
                                List(entity, "taxConcessions").Select(x => Period("taxConcessionCharityEndorsement", "endorsementType", x, from, null)),
                                List(entity, "businessNames").Select(x => Period("businessName", "organisationName", x, from, null)));
        }

        /// <summary>
        /// One match of a name search: the business number and status, the name and its score,
        /// and the location.
        /// </summary>
        private static XElement SearchResultsRecord(JsonElement entity, string kind, string name, int score)
        {
            var person = kind == "legalName" ? entity.GetProperty("person") : (JsonElement?)null;

            return new XElement(Ns + "searchResultsRecord",
                                new XElement(Ns + "ABN", Element("identifierValue", Text(entity, "abn")), Element("identifierStatus", Text(entity, "status"))),
                                new XElement(Ns + kind,
                                             person == null ? Element("organisationName", name) : null,
                                             person == null ? null : Element("givenName", Text(person.Value, "given")),
                                             person == null ? null : Element("otherGivenName", Text(person.Value, "otherGiven")),
                                             person == null ? null : Element("familyName", Text(person.Value, "family")),
                                             Element("score", score),
                                             Element("isCurrentIndicator", "Y")),
                                new XElement(Ns + "mainBusinessPhysicalAddress",
                                             Element("stateCode", Text(entity, "state")),
                                             Element("postcode", Text(entity, "postcode")),
                                             Element("isCurrentIndicator", "Y")));
        }

        /// <summary>
        /// A business's names, each with the kind of name the register gives it.
        /// </summary>
        private static IEnumerable<(string Kind, string Text)> Names(JsonElement entity)
        {
            if (entity.TryGetProperty("person", out var person))
            {
                yield return ("legalName", $"{Text(person, "given")} {Text(person, "otherGiven")} {Text(person, "family")}");
            }
            else
            {
                yield return ("mainName", Text(entity, "name"));
            }

            var tradingNames = List(entity, "tradingNames");
            for (var index = 0; index < tradingNames.Count; index++)
            {
                yield return (index == 0 ? "mainTradingName" : "otherTradingName", tradingNames[index]);
            }

            foreach (var name in List(entity, "businessNames"))
            {
                yield return ("businessName", name);
            }
        }

        /// <summary>
        /// The share (0 to 100) of the searched words that begin a word of the name.
        /// </summary>
        private static int Score(IList<string> words, string name)
        {
            var nameWords = Words(name);
            return words.Count == 0 ? 0 : 100 * words.Count(x => nameWords.Any(y => y.StartsWith(x))) / words.Count;
        }

        private static IList<string> Words(string text)
            => (text ?? string.Empty).ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries)
                                     .Select(x => new string(x.Where(char.IsLetterOrDigit).ToArray())).Where(x => x.Length > 0).ToList();

        /// <summary>
        /// A business number: 11 digits whose weighted sum, less one on the first digit, divides by 89.
        /// </summary>
        private static bool IsValidAbn(string value)
        {
            int[] weights = { 10, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };
            return value.Length == 11 && value.All(char.IsDigit)
                   && value.Select((x, i) => (x - '0' - (i == 0 ? 1 : 0)) * weights[i]).Sum() % 89 == 0;
        }

        /// <summary>
        /// A company number: 9 digits whose last is the complement of the weighted sum of the others.
        /// </summary>
        private static bool IsValidAcn(string value)
            => value.Length == 9 && value.All(char.IsDigit)
               && (10 - value.Take(8).Select((x, i) => (x - '0') * (8 - i)).Sum() % 10) % 10 == value[8] - '0';

        private static XElement Exception(string description)
            => new XElement(Ns + "exception", Element("exceptionDescription", description));

        /// <summary>
        /// An element with an optional named value and a from and to date (current when there is none).
        /// </summary>
        private static XElement Period(string name, string valueName, string value, string from, string to)
            => new XElement(Ns + name, valueName == null ? null : Element(valueName, value), Element("effectiveFrom", from), Element("effectiveTo", to ?? Current));

        private static XElement Element(string name, object value) => new XElement(Ns + name, value ?? string.Empty);

        private IEnumerable<JsonElement> Register()
            => JsonDocument.Parse(File.ReadAllText(_settings.Register)).RootElement.EnumerateArray();

        private static string Text(JsonElement element, string name)
            => element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

        private static List<string> List(JsonElement element, string name)
            => element.TryGetProperty(name, out var value) ? value.EnumerateArray().Select(x => x.GetString()).ToList() : new List<string>();
        #endregion
    }
}
