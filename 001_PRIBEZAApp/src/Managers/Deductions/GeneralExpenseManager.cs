using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Utilities;
using TinyMessenger;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the user's expenses through the registered expense database, and holds the
    /// limits an expense amount or a distance must keep.
    /// </summary>
    public class GeneralExpenseManager
    {
        static GeneralExpenseManager _instance;
        static IGeneralExpenseDatabase _database;
        TinyMessageSubscriptionToken _messageToken;

        /// <summary>
        /// The largest amount a cost or claim can hold.
        /// </summary>
        public const decimal ClaimedMaxAmount = 999999999.99M;

        /// <summary>
        /// The database is resolved again whenever UpdateDatabaseRepositoriesMessage arrives.
        /// </summary>
        private GeneralExpenseManager()
        {
            _database = Services.ServiceContainer.Resolve<IGeneralExpenseDatabase>();
            _messageToken = Messenger.Subscribe<UpdateDatabaseRepositoriesMessage>((message) =>
                _database = Services.ServiceContainer.Resolve<IGeneralExpenseDatabase>());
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

        public GeneralExpenseModel GetExpense(Guid id) => _database.SelectSingleRow(id);

        /// <summary>
        /// Stamps the created and modified dates, saves the expense and tells subscribers.
        /// </summary>
        public Guid SaveExpense(GeneralExpenseModel expense)
        {
            var changeType = expense.PK == Guid.Empty ? RecordChangeType.Create : RecordChangeType.Update;
            var now = DateUtilities.DateTime.Now;
            if (changeType == RecordChangeType.Create)
            {
                expense.CreatedDate = now;
            }

            expense.LastModified = now;
            expense.PK = _database.InsertOrUpdate(expense);
            Messenger.Publish(new RecordsUpdatedMessage(expense, changeType, this));
            return expense.PK;
        }

        public int DeleteExpense(GeneralExpenseModel expense)
        {
            var result = _database.DeleteSingleRow(expense.PK);
            Messenger.Publish(new RecordsUpdatedMessage(expense, RecordChangeType.Delete, this));
            return result;
        }

        #endregion

        #region Queries

        public int CountExpenses() => _database.CountAllRows();

        public int CountIncompleteExpenses(int financialYear) => _database.CountRecords(financialYear, CompletionInclusion.Incomplete);

        public int GetLastFinancialYear() => _database.GetLastFinancialYear();

        public bool HasInvalidClaimAmountRecords() => _database.CountInvalidClaimAmountRecords() > 0;

        public IEnumerable<QueryResult<string, decimal, decimal, int>> GetClaimAmountsByCompleteAndPrivate(int financialYear, List<ClientType> clientTypes) =>
            _database.GetClaimAmountsByCompleteAndPrivate(financialYear, clientTypes).ToList();

        public IEnumerable<QueryResult<DateTime, decimal, int>> GetClaimAmountsByMonth(int financialYear, List<ClientType> clientTypes) =>
            _database.GetClaimAmountsByMonth(financialYear, clientTypes).ToList();

        public IEnumerable<QueryResult<DeductionType, decimal, int>> GetClaimAmountsByType(int financialYear, List<ClientType> clientTypes) =>
            _database.GetClaimAmountsByType(financialYear, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpenses(int financialYear) =>
            _database.GetExpenses(financialYear, CompletionInclusion.Complete).ToList();

        public IEnumerable<GeneralExpenseModel> GetIncompleteExpenses(int financialYear, List<ClientType> clientTypes = null) =>
            _database.GetExpenses(financialYear, CompletionInclusion.Incomplete, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpensesThatAreNotCompletelyPrivate(int financialYear, List<ClientType> clientTypes = null) =>
            _database.GetExpensesThatAreNotCompletelyPrivate(financialYear, CompletionInclusion.Complete, clientTypes).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(int financialYear, List<DeductionType> types, List<ClientType> clientTypes = null) =>
            _database.GetExpensesOfTypeThatAreNotCompletelyPrivate(types, financialYear, CompletionInclusion.Complete, clientTypes).ToList();

        /// <summary>
        /// Complete expenses of the month that claim something, as the month groups of the summary
        /// total them.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetCompletedExpensesForMonth(DateTime month, List<ClientType> clientTypes = null) =>
            _database.GetExpensesForMonth(month, CompletionInclusion.Complete, clientTypes).Where(x => x.ClaimAmount.GetValueOrDefault() != 0).ToList();

        public IEnumerable<GeneralExpenseModel> GetCompletelyPrivateExpenses(int financialYear, List<ClientType> clientTypes) =>
            _database.GetCompletelyPrivateExpenses(financialYear, clientTypes).ToList();

        /// <summary>
        /// Expenses with GST dated inside the registered periods; with no periods there are none.
        /// </summary>
        public bool HasExpensesWithGstInsideGstRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegistrationPeriods) =>
            gstRegistrationPeriods?.Any() == true
            && _database.CountExpensesWithGstInRegistrationPeriods(financialYear, gstRegistrationPeriods, true) > 0;

        #endregion
    }
}
