using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the user's business income through the registered income database.
    /// </summary>
    public class GeneralIncomeManager : RecordManager<IGeneralIncomeDatabase, GeneralIncomeModel>
    {
        static GeneralIncomeManager _instance;

        private GeneralIncomeManager()
        {
        }

        public static GeneralIncomeManager Instance => _instance ??= new GeneralIncomeManager();

        #region Records

        public GeneralIncomeModel GetIncome(Guid id) => Database.SelectSingleRow(id);

        public Guid SaveIncome(GeneralIncomeModel income) => Save(income);

        public int DeleteIncome(GeneralIncomeModel income) => Delete(income);

        #endregion

        #region Queries

        /// <summary>
        /// Counts the income of the year (0 = every year) with the completion asked for.
        /// </summary>
        public int CountIncome(int financialYear = 0, CompletionInclusion completionInclusion = CompletionInclusion.All) =>
            Database.CountRecords(financialYear, completionInclusion);

        public int GetLastFinancialYear() => Database.GetLastFinancialYear();

        public IEnumerable<GeneralIncomeModel> GetCompleteIncome(int financialYear) =>
            Database.GetIncome(financialYear, CompletionInclusion.Complete).ToList();

        public IEnumerable<GeneralIncomeModel> GetIncompleteIncome(int financialYear) =>
            Database.GetIncome(financialYear, CompletionInclusion.Incomplete).ToList();

        public IEnumerable<GeneralIncomeModel> GetCompleteIncomeForMonth(DateTime month) =>
            Database.GetIncomeForMonth(month, CompletionInclusion.Complete).ToList();

        public IEnumerable<QueryResult<string, decimal, int>> GetIncomeAmountsByIncompleteAndComplete(int financialYear) =>
            Database.GetIncomeAmountsByIncompleteAndComplete(financialYear).ToList();

        public IEnumerable<QueryResult<DateTime, decimal, int>> GetIncomeAmountsByMonth(int financialYear) =>
            Database.GetIncomeAmountsByMonth(financialYear).ToList();

        /// <summary>
        /// Income with GST dated inside the registered periods; with no periods there is none.
        /// </summary>
        public bool HasIncomeWithGstInsideGstRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegistrationPeriods) =>
            gstRegistrationPeriods?.Any() == true
            && Database.CountIncomeWithGstInRegistrationPeriods(financialYear, gstRegistrationPeriods, true) > 0;

        /// <summary>
        /// Income with GST dated outside the registered periods; with no periods that is all the
        /// year's income with GST.
        /// </summary>
        public bool HasIncomeWithGstOutsideGstRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegistrationPeriods) =>
            gstRegistrationPeriods?.Any() == true
                ? Database.CountIncomeWithGstInRegistrationPeriods(financialYear, gstRegistrationPeriods, true, dateRangeInclusion: DateRangeInclusion.Outside) > 0
                : Database.CountIncomeWithGstInRegistrationPeriods(financialYear, null, true) > 0;

        #endregion
    }
}
