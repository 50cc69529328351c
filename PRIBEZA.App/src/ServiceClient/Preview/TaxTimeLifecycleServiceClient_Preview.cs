/*
 * Answers the tax-time lifecycle interface from embedded samples. The progress call chooses
 * between a received and a not-yet-lodged sample by comparing the year with the current financial
 * year. The prefill and payroll calls fill in year placeholders, and the other calls return fixed
 * samples whatever their arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Extensions;
using static PRIBEZA.App.Extensions.DateExtensions;
using static PRIBEZA.App.Extensions.IntegerExtensions;
using System;
using System.Net.Http;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class TaxTimeLifecycleServiceClient_Preview : BaseServiceClient_Preview, ITaxTimeLifecycleServiceClient
    {
        public async Task<HttpResponseMessage> GetNoticeOfAssessment(string documentID)
        {
            // Every document ID returns the same sample PDF.
            return await GetResponse("TaxTimeLifeCycle.documents.json");
        }

        public async Task<HttpResponseMessage> GetProgressOfReturn(int year)
        {
            // The return of the year just finished, or of a later year, is not lodged yet; the
            // return of any earlier year was received and assessed.
            var received = year < DateUtilities.DateTime.Now.FinancialYear() - 1;
            // If the current financial year is 2025, years up to 2023 use the received file and
            // 2024 or later use the other one; both get FINANCIAL_YEAR filled in.
            return await GetResponse(received ? "TaxTimeLifeCycle.lodgment_outcome_views_received.json" : "TaxTimeLifeCycle.lodgment_outcome_views.json",
                new Dictionary<string, string> { { "FINANCIAL_YEAR", year.ToString() } });
        }

        public async Task<HttpResponseMessage> GetNonLodgmentAdvice(UpdateRnnFrnnForNlaRequestModel data)
        {
            // The request model is ignored, so every call returns the same validation results.
            return await GetResponse("TaxTimeLifeCycle.validation_results.json");
        }

        public async Task<HttpResponseMessage> GetPayrollSummaries(int year)
        {
            // For year 2024, FINANCIAL_YEAR is 2024, and the start and end placeholders get that
            // financial year's bounds as ISO dates.
            return await GetResponse("TaxTimeLifeCycle.payroll_summaries.json", new Dictionary<string, string>
            {
                { "FINANCIAL_YEAR", year.ToString() },
                { "START_OF_FINANCIAL_YEAR", year.GetStartOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) },
                { "END_OF_FINANCIAL_YEAR", year.GetEndOfFinancialYearDateTime().ToFormattedDateTime(DateTimeFormat.ISODate) }
            });
        }

        public async Task<HttpResponseMessage> GetPrefillData(int year)
        {
            // Only the year placeholder is filled in; the prefill values themselves are fixed.
            return await GetResponse("TaxTimeLifeCycle.iitr_prefill_summary.json", new Dictionary<string, string> {
                { "FINANCIAL_YEAR", year.ToString() }
            });
        }

        public async Task<HttpResponseMessage> GetClientLinkList()
        {
            // Unlike the agent-details call, this one takes no link type and always returns one
            // sample.
            return await GetResponse("TaxTimeLifeCycle.client_links.json");
        }
    }
}
