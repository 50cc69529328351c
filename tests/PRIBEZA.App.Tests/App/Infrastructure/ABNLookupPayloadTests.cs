using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PRIBEZA.App.Models.ABNLookup;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// The business register's XML search responses, read the way the lookup client reads them.
    /// </summary>
    public class ABNLookupPayloadTests
    {
        private const string Namespace = "xmlns=\"http://abr.business.gov.au/ABRXMLSearch/\"";

        private static Payload Read(string xml)
        {
            return (Payload)new XmlSerializer(typeof(Payload)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void BusinessNumberSearch_GivesTheEntityWithItsNamesAndOpenEndedDates()
        {
            var payload = Read($@"<ABRPayloadSearchResults {Namespace}>
                <request><identifierSearchRequest><identifierType>ABN</identifierType><identifierValue>51824753556</identifierValue></identifierSearchRequest></request>
                <response><dateTimeRetrieved>2024-05-02T10:11:12</dateTimeRetrieved><businessEntity201205>
                  <recordLastUpdatedDate>2023-01-02</recordLastUpdatedDate>
                  <entityStatus><entityStatusCode>Active</entityStatusCode><effectiveFrom>2000-01-01</effectiveFrom><effectiveTo>0001-01-01</effectiveTo></entityStatus>
                  <entityType><entityTypeCode>IND</entityTypeCode><entityDescription>Individual/Sole Trader</entityDescription></entityType>
                  <legalName><givenName>JO</givenName><familyName>CITIZEN</familyName><effectiveFrom>2000-01-01</effectiveFrom></legalName>
                  <mainTradingName><organisationName>JO'S BAKERY</organisationName><effectiveFrom>2001-01-01</effectiveFrom></mainTradingName>
                </businessEntity201205></response></ABRPayloadSearchResults>");

            Assert.Equal(IdentifierType.ABN, ((RequestIdentifierSearch)payload.Request.Item).IdentifierType);
            var entity = Assert.IsType<ResponseBusinessEntity>(payload.Response.Item);
            Assert.Equal(EntityStatusCode.Active, entity.EntityStatus.Single().EntityStatusCode);
            Assert.Equal(1, entity.EntityStatus.Single().EffectiveTo.Year);
            Assert.Equal("CITIZEN", Assert.IsType<IndividualName>(entity.Item.Single()).FamilyName);
            Assert.Equal("JO'S BAKERY", entity.MainTradingName.Single().OrganisationName);
            Assert.Empty(entity.BusinessName);
        }

        [Fact]
        public void NameSearch_GivesEachMatchWithTheKindOfNameMatched()
        {
            var payload = Read($@"<ABRPayloadSearchResults {Namespace}><response><searchResultsList>
                <numberOfRecords>2</numberOfRecords>
                <searchResultsRecord><ABN><identifierValue>111</identifierValue><identifierStatus>Active</identifierStatus></ABN>
                  <businessName><organisationName>A CO</organisationName><score>100</score><isCurrentIndicator>Y</isCurrentIndicator></businessName></searchResultsRecord>
                <searchResultsRecord><ABN><identifierValue>222</identifierValue><identifierStatus>Cancelled</identifierStatus></ABN>
                  <legalName><familyName>SMITH</familyName><score>95</score><isCurrentIndicator>N</isCurrentIndicator></legalName></searchResultsRecord>
                </searchResultsList></response></ABRPayloadSearchResults>");

            var results = Assert.IsType<ResponseSearchResultsList>(payload.Response.Item);
            Assert.Equal(2, results.NumberOfRecords);
            Assert.Equal(ItemType.BusinessName, results.SearchResultsRecord[0].ItemElementName);
            Assert.IsType<OrganisationSimpleName>(results.SearchResultsRecord[0].Item);
            Assert.Equal(IdentiferStatus.Cancelled, results.SearchResultsRecord[1].ABN.IdentifierStatus);
            Assert.Equal(YesNo.N, Assert.IsType<IndividualSimpleName>(results.SearchResultsRecord[1].Item).IsCurrentIndicator);
        }
    }
}
