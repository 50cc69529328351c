/*
 * Declares the queries over general income rows keyed by Guid, most of them scoped to one
 * financial year with a CompletionInclusion defaulting to All. Unlike the expense queries, none
 * takes client types or deduction types.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface IGeneralIncomeDatabase : IBaseDatabaseAccessor<GeneralIncomeModel, Guid>
    {
        IEnumerable<GeneralIncomeModel> GetIncome(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All);

        IEnumerable<GeneralIncomeModel> GetIncomeWithPhotos();

        IEnumerable<GeneralIncomeModel> GetIncomeForMonth(DateTime month,
            CompletionInclusion inclusion = CompletionInclusion.All);

        decimal GetTotalIncome(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        decimal GetTotalIncomeExclGst(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        int CountRecords(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true);
        int GetLastFinancialYear();

        /// <summary>
        /// Groups by a string with a decimal and an int, one decimal fewer than the expense string
        /// grouping.
        /// </summary>
        IEnumerable<QueryResult<string, decimal, int>> GetIncomeAmountsByIncompleteAndComplete(int financialYear);

        IEnumerable<QueryResult<DateTime, decimal, int>> GetIncomeAmountsByMonth(int financialYear);

        /// <summary>
        /// withGST is required and comes before the optional completion filter.
        /// </summary>
        int CountIncomeRelatedToGST(int financialYear, bool withGST,
            CompletionInclusion inclusion = CompletionInclusion.All);

        IEnumerable<GeneralIncomeModel> GetByFinancialYear(List<int> financialYears);

        /// <summary>
        /// Takes the same parameters as the expense GST period count, with DateRangeInclusion again
        /// defaulting to Inside.
        /// </summary>
        int CountIncomeWithGstInRegistrationPeriods(int financialYear,
            List<DateRangeModel> gstRegisteredPeriods, bool withGst,
            CompletionInclusion completionInclusion = CompletionInclusion.All,
            DateRangeInclusion dateRangeInclusion = DateRangeInclusion.Inside);
    }
}
