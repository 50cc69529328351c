/*
 * Declares the queries over general expense rows keyed by Guid, returning rows, totals, counts and
 * grouped summaries. Most queries are scoped to one financial year given as an int. Optional
 * filters come after the required parameters: a CompletionInclusion defaulting to All and a client
 * type list defaulting to null.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface IGeneralExpenseDatabase : IBaseDatabaseAccessor<GeneralExpenseModel, Guid>
    {
        /// <summary>
        /// Takes a list of deduction types plus a year, with no completion or client type filter.
        /// </summary>
        IEnumerable<GeneralExpenseModel> GetExpensesWithoutLogbookForDeductionType(List<DeductionType> deductionTypes,
            int financialYear);

        /// <summary>
        /// GetFinancialYears and GetLastFinancialYear match the members of the same names on
        /// IGeneralIncomeDatabase, including the true default.
        /// </summary>
        IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true);
        int GetLastFinancialYear();

        IEnumerable<GeneralExpenseModel> GetExpenses(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null);

        /// <summary>
        /// Takes several financial years at once as a list, with an optional client type filter but
        /// no completion filter.
        /// </summary>
        IEnumerable<GeneralExpenseModel> GetByFinancialYear(List<int> financialYears,
            List<ClientType> clientTypes = null);

        /// <summary>
        /// Each of these three row queries has a GetTotalClaimAmounts counterpart with the same
        /// parameters that returns a decimal, and none of the six takes a client type filter.
        /// </summary>
        IEnumerable<GeneralExpenseModel> GetExpensesOfType(DeductionType type, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All);

        IEnumerable<GeneralExpenseModel> GetExpensesOfTypeAndSubType(DeductionType type, DeductionSubType subType,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        IEnumerable<GeneralExpenseModel> GetExpensesOfTypeAndNotOfSubType(DeductionType type, DeductionSubType subType,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Takes a list of types, unlike the single-type queries above, and adds the client type
        /// filter they lack.
        /// </summary>
        IEnumerable<GeneralExpenseModel> GetExpensesOfTypeThatAreNotCompletelyPrivate(List<DeductionType> types,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All,
            List<ClientType> clientTypes = null);

        IEnumerable<GeneralExpenseModel> GetExpensesThatAreNotCompletelyPrivate(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null);

        IEnumerable<GeneralExpenseModel> GetExpensesOfSubType(DeductionSubType subType, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Here clientTypes has no default, so every caller must pass a list or an explicit null,
        /// and there is no completion filter.
        /// </summary>
        IEnumerable<GeneralExpenseModel> GetCompletelyPrivateExpenses(int financialYear,
            List<ClientType> clientTypes);

        IEnumerable<GeneralExpenseModel> GetExpensesWithPhotos();

        decimal GetTotalExpenses(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All,
            List<ClientType> clientTypes = null);

        decimal GetTotalClaimAmountsForType(DeductionType type, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All);

        decimal GetTotalClaimAmountsForTypeAndSubType(DeductionType type, DeductionSubType subType,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        decimal GetTotalClaimAmountsForTypeAndNotOfSubType(DeductionType type, DeductionSubType subType,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// The grouped queries return QueryResult values typed first by a month DateTime or a
        /// DeductionType, followed by a decimal and an int.
        /// </summary>
        IEnumerable<QueryResult<DateTime, decimal, int>> GetClaimAmountsByMonth(int financialYear,
            List<ClientType> clientTypes = null);

        IEnumerable<QueryResult<DeductionType, decimal, int>> GetClaimAmountsByType(int financialYear,
            List<ClientType> clientTypes = null);

        /// <summary>
        /// This grouping is typed by string and carries two decimals before the int, one more than
        /// the month and type groupings.
        /// </summary>
        IEnumerable<QueryResult<string, decimal, decimal, int>> GetClaimAmountsByCompleteAndPrivate(
            int financialYear, List<ClientType> clientTypes = null);

        IEnumerable<GeneralExpenseModel> GetExpensesForMonth(DateTime month,
            CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null);

        int CountInvalidClaimAmountRecords();

        int CountRecords(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All,
            List<ClientType> clientTypes = null);

        int CountRecordsOfType(DeductionType type, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null);

        int CountRecordsOfTypeAndSubType(DeductionType type, DeductionSubType subType, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null);

        /// <summary>
        /// VehicleInclusion is required and comes before the optional filters, so it must always be
        /// supplied, positionally or by name.
        /// </summary>
        int CountRecordsOfTypeAndVehicleType(
                 DeductionType type,
                 int financialYear,
                 VehicleInclusion vehicleInclusion,
                 CompletionInclusion inclusion = CompletionInclusion.All,
                 List<ClientType> clientTypes = null);

        int CountRecordsOfTypeAndNotOfSubType(DeductionType type, DeductionSubType subType,
            int financialYear, CompletionInclusion inclusion = CompletionInclusion.All,
            List<ClientType> clientTypes = null);

        /// <summary>
        /// Takes a TripModel.TripUseType instead of a deduction type, with no optional filters.
        /// </summary>
        int CountCompleteWorkRelatedCarExpensesWithLogbookForTripType(int financialYear,
            TripModel.TripUseType tripType);

        /// <summary>
        /// Takes the registered periods as a list of DateRangeModel, a required withGst flag, and a
        /// DateRangeInclusion defaulting to Inside. IGeneralIncomeDatabase declares the same
        /// parameters for income.
        /// </summary>
        int CountExpensesWithGstInRegistrationPeriods(int financialYear,
            List<DateRangeModel> gstRegisteredPeriods, bool withGst,
            CompletionInclusion completionInclusion = CompletionInclusion.All,
            DateRangeInclusion dateRangeInclusion = DateRangeInclusion.Inside);
    }
}
