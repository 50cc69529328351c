using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the user's expenses through the registered expense database, and holds the
    /// limits an expense amount or a distance must keep.
    /// </summary>
    public class GeneralExpenseManager : RecordManager<IGeneralExpenseDatabase, GeneralExpenseModel>
    {
        static GeneralExpenseManager _instance;

        /// <summary>
        /// The largest amount a cost or claim can hold.
        /// </summary>
        public const decimal ClaimedMaxAmount = 999999999.99M;

        private GeneralExpenseManager()
        {
        }

        public static GeneralExpenseManager Instance => _instance ??= new GeneralExpenseManager();

        #region Rules

        /// <summary>
        /// True when the text is a decimal number from 0 up to ClaimedMaxAmount.
        /// </summary>
        public static bool IsClaimAmountValid(string value)
        {
            return value.IsStringDecimalNumber() && value.StringToDecimal() is var amount && amount >= 0 && amount <= ClaimedMaxAmount;
        }

        /// <summary>
        /// True when the text is a distance from 0 up to the largest distance a trip can hold.
        /// </summary>
        public static bool IsDistanceValid(string value)
        {
            return value.IsStringDecimalNumber() && value.StringToDecimal() is var distance && distance >= 0 && distance <= Values.Deductions.MaximumDistance;
        }

        #endregion

        #region Records

        public GeneralExpenseModel GetExpense(Guid id) => Database.SelectSingleRow(id);

        public Guid SaveExpense(GeneralExpenseModel expense) => Save(expense);

        public int DeleteExpense(GeneralExpenseModel expense) => Delete(expense);

        #endregion

        #region Queries

        public int CountExpenses() => Database.CountAllRows();

        public int CountIncompleteExpenses(int financialYear) => Database.CountRecords(financialYear, CompletionInclusion.Incomplete);

        public int GetLastFinancialYear() => Database.GetLastFinancialYear();

        public bool HasInvalidClaimAmountRecords() => Database.CountInvalidClaimAmountRecords() > 0;

        public IEnumerable<QueryResult<string, decimal, decimal, int>> GetClaimAmountsByCompleteAndPrivate(int financialYear, List<ClientType> clientTypes) =>
            Database.GetClaimAmountsByCompleteAndPrivate(financialYear, clientTypes).ToList();

        public IEnumerable<QueryResult<DateTime, decimal, int>> GetClaimAmountsByMonth(int financialYear, List<ClientType> clientTypes) =>
            Database.GetClaimAmountsByMonth(financialYear, clientTypes).ToList();

        public IEnumerable<QueryResult<DeductionType, decimal, int>> GetClaimAmountsByType(int financialYear, List<ClientType> clientTypes) =>
            Database.GetClaimAmountsByType(financialYear, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpenses(int financialYear) =>
            Database.GetExpenses(financialYear, CompletionInclusion.Complete).ToList();

        public IEnumerable<GeneralExpenseModel> GetIncompleteExpenses(int financialYear, List<ClientType> clientTypes = null) =>
            Database.GetExpenses(financialYear, CompletionInclusion.Incomplete, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpensesThatAreNotCompletelyPrivate(int financialYear, List<ClientType> clientTypes = null) =>
            Database.GetExpensesThatAreNotCompletelyPrivate(financialYear, CompletionInclusion.Complete, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(int financialYear, List<DeductionType> types, List<ClientType> clientTypes = null) =>
            Database.GetExpensesOfTypeThatAreNotCompletelyPrivate(types, financialYear, CompletionInclusion.Complete, clientTypes).ToList();

        /// <summary>
        /// Complete expenses of the month that claim something, as the month groups of the summary
        /// total them.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetCompletedExpensesForMonth(DateTime month, List<ClientType> clientTypes = null) =>
            Database.GetExpensesForMonth(month, CompletionInclusion.Complete, clientTypes).Where(x => x.ClaimAmount.GetValueOrDefault() != 0).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompletelyPrivateExpenses(int financialYear, List<ClientType> clientTypes) =>
            Database.GetCompletelyPrivateExpenses(financialYear, clientTypes).ToList();

        /// <summary>
        /// Expenses with GST dated inside the registered periods; with no periods there are none.
        /// </summary>
        public bool HasExpensesWithGstInsideGstRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegistrationPeriods) =>
            gstRegistrationPeriods?.Any() == true
            && Database.CountExpensesWithGstInRegistrationPeriods(financialYear, gstRegistrationPeriods, true) > 0;

        #endregion
    }
}
