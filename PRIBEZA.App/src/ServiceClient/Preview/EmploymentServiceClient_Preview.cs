/*
 * Answers the payroll summaries call from one embedded sample. Its year and date placeholders are
 * filled from the requested financial year and from the year before it.
 */
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using System.Net.Http;
using System.Threading.Tasks;
using static PRIBEZA.App.Extensions.DateExtensions;
using static PRIBEZA.App.Extensions.IntegerExtensions;
using PRIBEZA.App.Extensions;
using System.Collections.Generic;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class EmploymentServiceClient_Preview : BaseServiceClient_Preview, IEmploymentServiceClient
    {
        public async Task<HttpResponseMessage> GetPayrollSummaries(int financialYear)
        {
            // Set the financial year to the one we are currently in, if we haven't set one
            financialYear = financialYear == 0 ? DateUtilities.DateTime.Now.FinancialYear() : financialYear;

            // For financialYear 2024, FINANCIAL_YEAR is 2024 and PREV_FINANCIAL_YEAR is 2023, each
            // with its start and end as ISO dates. EARLIER_FY_DATE is today's date, whatever year
            // is asked for.
            return await GetResponse("Employment.payroll_summaries.json", new Dictionary<string, string>
            {
                { "FINANCIAL_YEAR", financialYear.ToString() },
                { "START_OF_FINANCIAL_YEAR", financialYear.GetStartOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "END_OF_FINANCIAL_YEAR", financialYear.GetEndOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },

                { "EARLIER_FY_DATE", DateUtilities.DateTime.Now.ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "PREV_FINANCIAL_YEAR", (financialYear - 1).ToString() },
                { "START_OF_PREV_FINANCIAL_YEAR", (financialYear - 1).GetStartOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "END_OF_PREV_FINANCIAL_YEAR", (financialYear - 1).GetEndOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) }
            });
        }
    }
}
