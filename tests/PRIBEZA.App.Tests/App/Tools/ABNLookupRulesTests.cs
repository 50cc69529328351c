using System;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models.ABNLookup;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Services;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.Tools
{
    /// <summary>
    /// The name search's filters as the lookup client sends them to the register (the stand-in
    /// register: two Bluegum businesses, a bakery in NSW 2000 with a trading and a business name,
    /// and a landscaper in VIC 3121 with a business name).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ABNLookupRulesTests
    {
        public ABNLookupRulesTests(AppFixture app)
        {
        }

        private static async Task<string[]> Names(string postcode, NameTypeFilter nameType, StateFilter state)
        {
            var payload = await ServiceContainer.Resolve<IABNLookupServiceClient>().SearchByName("bluegum", postcode, nameType, state);
            return ((ResponseSearchResultsList)payload.Response.Item).SearchResultsRecord.Select(x => new ABNLookUpResultsModel(x).Name).OrderBy(x => x, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public async Task NameSearch_KeepsOnlyTheChosenKindOfName_State_AndPostcode()
        {
            using var server = new StandInServer(new[] { "abr.business.gov.au" });

            Assert.Equal(5, (await Names("", NameTypeFilter.All, StateFilter.All)).Length);
            Assert.Equal(new[] { "BLUEGUM BAKERY PTY LTD", "BLUEGUM LANDSCAPING PTY LTD" }, await Names("", NameTypeFilter.LegalName, StateFilter.All));
            Assert.Equal(new[] { "Bluegum Cakes", "Bluegum Landscaping" }, await Names("", NameTypeFilter.BusinessName, StateFilter.All));
            Assert.Equal(new[] { "Bluegum Bakery" }, await Names("", NameTypeFilter.TradingName, StateFilter.All));
            Assert.Equal(new[] { "BLUEGUM LANDSCAPING PTY LTD", "Bluegum Landscaping" }, await Names("", NameTypeFilter.All, StateFilter.VIC));
            Assert.Equal(new[] { "BLUEGUM BAKERY PTY LTD", "Bluegum Bakery", "Bluegum Cakes" }, await Names("2000", NameTypeFilter.All, StateFilter.All));
        }
    }
}
