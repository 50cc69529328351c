/*
 * Answers the actions client interface from embedded samples. Lodgment views are rewritten with
 * dates and years worked out when the call is made, so the samples stay current. The other methods
 * pick a file from their arguments and return it unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using static PRIBEZA.App.Extensions.IntegerExtensions;
using System.Net.Http;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class ActionsServiceClient_Preview : BaseServiceClient_Preview, IActionsServiceClient
    {
        public async Task<HttpResponseMessage> GetLodgmentViews()
        {
            // Placeholders are computed from the current financial year so the sample lodgments
            // always refer to the year just finished, and from tax time's year (remote
            // configuration), so one tax return always opens in tax time.
            int currentFinancialYear = DateUtilities.DateTime.Now.FinancialYear();
            // Can differ from currentFinancialYear, so it has its own set of placeholders.
            int taxTimeFinancialYear = TaxTimeLifecycleManager.FinancialYear;
            // If the current financial year is 2025, PREVIOUS_FINANCIAL_YEAR becomes 2024,
            // CURRENT_FINANCIAL_YEAR becomes 2025, and the PREV start and end placeholders get the
            // bounds of financial year 2024 as ISO dates.
            return await GetResponse("Actions.lodgment_views.json", new Dictionary<string, string>
            {
                { "START_OF_PREV_FINANCIAL_YEAR", (currentFinancialYear - 1).GetStartOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "END_OF_PREV_FINANCIAL_YEAR", (currentFinancialYear - 1).GetEndOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },

                { "PREVIOUS_FINANCIAL_YEAR", (currentFinancialYear - 1).ToString() },
                { "CURRENT_FINANCIAL_YEAR", (currentFinancialYear).ToString() },

                { "START_OF_TAX_TIME_FINANCIAL_YEAR", taxTimeFinancialYear.GetStartOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "END_OF_TAX_TIME_FINANCIAL_YEAR", taxTimeFinancialYear.GetEndOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "TAX_TIME_FINANCIAL_YEAR", taxTimeFinancialYear.ToString() }
            });
        }

        public async Task<HttpResponseMessage> GetAccountBalanceSummaries(int recordStartNumber = 1)
        {
            // The page number picks the file, so each page a caller asks for needs a matching
            // resource.
            return await GetResponse(string.Format("Actions.account_balance_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1)
        {
            // Reads Actions.account_summaries_1.json for the default first page.
            return await GetResponse(string.Format("Actions.account_summaries_{0}.json", recordStartNumber));
        }

        public async Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier)
        {
            // The account identifier is part of the resource name, so unknown identifiers throw
            // NotImplementedException in the base.
            return await GetResponse($"Actions.role_summaries_{clientAccountIdentifier}.json");
        }
    }
}
