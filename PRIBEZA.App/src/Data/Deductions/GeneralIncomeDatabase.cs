using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using SQLite;

namespace PRIBEZA.App.Data.Deductions
{
    /// <summary>
    /// Queries over the GeneralIncomeModel table in the user data database. The queries compare
    /// TransactionDate against DateTime ticks, so it is expected to be stored as ticks.
    /// </summary>
    public class GeneralIncomeDatabase : BaseDatabaseAccessor<GeneralIncomeModel, Guid>, IGeneralIncomeDatabase
    {
        #region Constructors

        /// <summary>
        /// Handles the initialisation of this base service.
        /// </summary>
        public GeneralIncomeDatabase() : base(SQLiteDatabaseType.UserDataDatabase)
        {
        }

        /// <summary>
        /// Handles the initialisation of this base service.
        /// </summary>
        /// <param name="database">UnEncrypted SQLLite Connection</param>
        /// <param name="databaseType">Type of Database accessed</param>
        public GeneralIncomeDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType)
        {
        }

        #endregion

        /// <summary>
        /// Get all General Income Records for the given financial year
        /// </summary>
        /// <param name="financialYear">The financial year to get income records for</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>Income transactions for the given financial year</returns>
        public IEnumerable<GeneralIncomeModel> GetIncome(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT GeneralIncomeModel.*
                            FROM GeneralIncomeModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)} ";

            // DeferredQuery runs lazily, so the query executes only when the result is enumerated,
            // and again on each enumeration.
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralIncomeModel>(sql);
        }

        /// <summary>
        /// Get all General Income Records which have receipt photos
        /// </summary>
        /// <returns>Income transactions with photos</returns>
        public IEnumerable<GeneralIncomeModel> GetIncomeWithPhotos()
        {
            var sql = $@" SELECT GeneralIncomeModel.*
                            FROM GeneralIncomeModel
                            WHERE (COALESCE(PhotoPath,'') <> '')";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralIncomeModel>(sql);
        }

        /// <summary>
        /// Get all General Income Records for the given month
        /// </summary>
        /// <param name="month">The month to get income records for</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>All income transactions for the given month</returns>
        public IEnumerable<GeneralIncomeModel> GetIncomeForMonth(DateTime month, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@"
                SELECT *
                FROM GeneralIncomeModel
                WHERE TransactionDate BETWEEN {month.Ticks} AND {month.AddMonths(1).AddMilliseconds(-1).Ticks}
                AND {GetCompletionSqlCriterion(inclusion)}
                ORDER BY TransactionDate DESC";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralIncomeModel>(sql);
        }

        /// <summary>
        /// Gets the total sum of income for a financial year
        /// </summary>
        /// <param name="financialYear">Financial year to restrict results to</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>Sum of income transactions for the given financial year</returns>
        public decimal GetTotalIncome(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // COALESCE counts null amounts as 0 instead of letting them drop out of the sum.
            var sql = $@" SELECT SUM(COALESCE(CAST(Amount as decimal), 0))
                            FROM GeneralIncomeModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)} ";

            return ExecuteScalar<decimal>(sql);
        }

        /// <summary>
        /// Gets the total income, restricted to the given financial year, excluding any associated GST value. 
        /// </summary>
        /// <param name="financialYear">Financial year to restrict results to</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>Income transactions for the given financial year, exclusive of GST amounts</returns>
        public decimal GetTotalIncomeExclGst(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // GstAmount is only subtracted when GstIncluded = 1. For example, Amount 110 with GST
            // 10 gives 100, while Amount 50 with GstIncluded 0 and GstAmount 5 stays 50.
            var sql = $@" SELECT SUM(TotalAmount) - SUM(TotalGstAmount)
                            FROM (
                                   SELECT COALESCE(CAST(Amount as decimal), 0) AS TotalAmount,
                                          CASE WHEN GstIncluded = 1 THEN
                                                  COALESCE(CAST(GstAmount as decimal), 0)
                                               ELSE
                                                  0
                                               END AS TotalGstAmount
                                   FROM GeneralIncomeModel
                                   WHERE {GetSqlCriterion(financialYear, inclusion)}
                                 )
                          ";

            return ExecuteScalar<decimal>(sql);
        }

        /// <summary>
        /// Gets all General income records within any of the given financial years
        /// </summary>
        /// <param name="financialYears">Financial years to restrict results to</param>
        /// <returns>Income transactions for the given financial years</returns>
        public IEnumerable<GeneralIncomeModel> GetByFinancialYear(List<int> financialYears)
        {
            // With no years there would be an empty WHERE clause, so the query is skipped and an
            // empty sequence is returned.
            if (financialYears != null && financialYears.Any())
            {
                // Each year's criterion is parenthesised so its own conditions are not split by
                // the OR that joins the years.
                var wheres = financialYears.Select(x => $"({GetFinancialYearSqlCriterion("TransactionDate", x)})");
                var whereStatements = string.Join(" OR ", wheres.ToArray());
                var sql = $@" SELECT *
                            FROM GeneralIncomeModel
                            WHERE {whereStatements}";


                return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralIncomeModel>(sql);
            }

            return Enumerable.Empty<GeneralIncomeModel>();
        }

        /// <summary>
        /// Gets the Total count of income records
        /// </summary>
        /// <param name="financialYear">Financial year to restrict results to</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>Count of income transactions for the given financial year</returns>
        public int CountRecords(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralIncomeModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}";

            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Get all financial year which have incomes
        /// </summary>
        /// <param name="addCurrentFinancialYear"></param>
        /// <returns></returns>
        public IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true)
        {
            return GetFinancialYears("TransactionDate", "GeneralIncomeModel", addCurrentFinancialYear);
        }

        /// <summary>
        /// Gets the most recent financial year for income
        /// </summary>
        public int GetLastFinancialYear()
        {
            return GetLastFinancialYear("TransactionDate", "GeneralIncomeModel");
        }

        /// <summary>
        /// Get the amounts of all income transactions in the desired financial year, grouped by whether
        /// each transaction is Incomplete or Complete (see IGeneralIncomeDatabase.GetIncompleteIncomeSqlCriterion
        /// for definition as to what makes a transaction Incomplete
        /// </summary>
        /// <param name="financialYear">Financial year to restrict results to</param>
        /// <returns>Results grouped between Incomplete and Complete transactions, with an array of their each group's total amounts</returns>
        public IEnumerable<QueryResult<string, decimal, int>> GetIncomeAmountsByIncompleteAndComplete(int financialYear)
        {
            var sql = $@"
                SELECT
                    CASE WHEN({GetIncompleteIncomeSqlCriterion()}) THEN 'Incomplete'
                        ELSE 'Complete' END AS Value,
                    SUM(COALESCE(CAST(Amount as decimal), 0)) AS Value2,
                     COUNT(*) AS Value3
                FROM GeneralIncomeModel
                WHERE {GetSqlCriterion(financialYear, CompletionInclusion.All)}
                GROUP BY Value";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<string, decimal, int>>(sql);
        }

        /// <summary>
        /// Get the amounts of all income transactions in the desired financial year, grouped by month
        /// </summary>
        /// <param name="financialYear">Financial year to restrict results to</param>
        /// <returns>Results grouped by month, with each group's total amount and count</returns>
        public IEnumerable<QueryResult<DateTime, decimal, int>> GetIncomeAmountsByMonth(int financialYear)
        {
            var sql = $@"
                SELECT
                    STRFTIME('%Y/%m/01', DATETIME(TransactionDate/10000000 - 62135596800, 'unixepoch')) as Value,
                    SUM(COALESCE(CAST(Amount as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM GeneralIncomeModel
                WHERE {GetSqlCriterion(financialYear, inclusion: CompletionInclusion.Complete)}
                GROUP BY Value
                ORDER BY Value";

            // The month key comes back as text and the SUM as a floating-point value, so both are
            // read as string/double and converted below.
            var results = DbAccessor.GetUserDatabaseConnection().Query<QueryResult<string, double, int>>(sql);

            return results.Select((r) =>
                new QueryResult<DateTime, decimal, int>
                {
                    Value = r.Value == null ? DateTime.MinValue : DateTime.Parse(r.Value),
                    Value2 = (decimal)r.Value2,
                    Value3 = r.Value3
                })
                .OrderBy((r) => r.Value);
        }

        /// <summary>
        /// Gets the number of income transactions which have associated GST value
        /// </summary>
        /// <param name="financialYear">The financial year to query within</param>
        /// <param name="withGST">Whether to count transactions with, or without GST</param>
        /// <param name="inclusion">What INCOME completion status to include in the calculation</param>
        public int CountIncomeRelatedToGST(int financialYear, bool withGST, CompletionInclusion inclusion = CompletionInclusion.Complete)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralIncomeModel
                            WHERE {GetGstIncludedCriterion(withGST)}
                            AND {GetSqlCriterion(financialYear, inclusion)}";

            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Gets the number of income records which have been logged under different GST status, in periods which don't correspond with the GST registration periods
        /// </summary>
        /// <param name="financialYear">The financial year income transactions should be logged between, to be included as the basis of our query</param>
        /// <param name="gstRegisteredPeriods">The list of periods during which the user was registered for GST</param>
        /// <param name="withGst">Whether counting income transactions with, or without GST applied</param>
        /// <param name="completionInclusion">What status complete-ness income transactions are complete in</param>
        /// <param name="dateRangeInclusion">Whether searching for transactions that happen OUTSIDE of the supplied financial year, or INSIDE</param>
        /// <returns>Count of income events which don't meet the given criteria</returns>
        public int CountIncomeWithGstInRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegisteredPeriods, bool withGst, CompletionInclusion completionInclusion = CompletionInclusion.All, DateRangeInclusion dateRangeInclusion = DateRangeInclusion.Inside)
        {
            if (dateRangeInclusion == DateRangeInclusion.Outside && (gstRegisteredPeriods == null || !gstRegisteredPeriods.Any()))
            {
                //If we're outside of the period(s) and they have no values, then everything passed in is "out of the period - i.e. true
                return DbAccessor.GetUserDatabaseConnection().ExecuteScalar<int>($@"
                SELECT COUNT(1)
                FROM GeneralIncomeModel
                WHERE {GetSqlCriterion(financialYear, completionInclusion)}
                AND {GetGstIncludedCriterion(withGst)}
                ");
            }

            string query = $@"
                SELECT COUNT(1)
                FROM GeneralIncomeModel
                WHERE {GetSqlCriterion(financialYear, completionInclusion)}
                AND {GetGstIncludedCriterion(withGst)}
                ";

            //create the date range condition, to include records within the specific period(s)
            if (gstRegisteredPeriods != null && gstRegisteredPeriods.Count > 0)
            {
                // With Inside and no periods, no date condition is added, so the count covers the
                // whole financial year.
                query += $" AND {GetDateRangeCriterion("TransactionDate", gstRegisteredPeriods, dateRangeInclusion)} ";
            }

            var result = DbAccessor.GetUserDatabaseConnection().ExecuteScalar<int>(query);
            return result;
        }

        /// <summary>
        /// Generate the WHERE statement SQL based to get all income transactions
        /// for the given financial year and completion status
        /// </summary>
        /// <param name="financialYear">The financial year</param>
        /// <param name="inclusion">Whether records should include complete or incomplete transactions, or both</param>
        /// <returns>SQL WHERE statement for the desired financial year and completion status for the desired DateTimeField</returns>
        public string GetSqlCriterion(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Both parts are parenthesised so the returned fragment can be joined with further AND
            // conditions without OR terms leaking out.
            return $"( ({GetFinancialYearSqlCriterion("TransactionDate", financialYear)}) AND ({GetCompletionSqlCriterion(inclusion)}))";
        }

        /// <summary>
        /// Gets the desired SQL for checking income transactions based on their Complete/Incomplete-ness
        /// </summary>
        /// <param name="inclusion">Complete/Incomplete/Both type of income to look for</param>
        /// <returns>Portion of SQL criterion containing the idea of if an income transaction is considered Complete/Incomplete</returns>
        public string GetCompletionSqlCriterion(CompletionInclusion inclusion = CompletionInclusion.All)
        {
            if (inclusion == CompletionInclusion.Complete)
            {
                // A CASE is used rather than NOT because a row whose incomplete test is NULL (e.g.
                // GstIncluded NULL) falls to ELSE 1 and counts as complete. NOT would yield NULL
                // and drop the row. The incomplete filter also excludes it, so Complete and
                // Incomplete together still cover every row.
                return $" (CASE WHEN ({GetIncompleteIncomeSqlCriterion()}) THEN 0 ELSE 1 END) ";
            }

            if (inclusion == CompletionInclusion.Incomplete)
            {
                // The parentheses keep the OR chain together when callers AND it with the
                // financial-year criterion.
                return $" ({GetIncompleteIncomeSqlCriterion()} ) ";
            }

            //If here, we're effectively looking for anything (both complete and incomplete), so have a criterion which makes everything a match
            return " (1 = 1) ";
        }

        /// <summary>
        /// Returns a bare OR chain, so every caller must wrap it in parentheses or a CASE before
        /// combining it with AND.
        /// </summary>
        public string GetIncompleteIncomeSqlCriterion()
        {
            // A record is incomplete when the amount is missing or zero, when GST is flagged but
            // has no amount, or when the description is null or empty.
            return $@"
                (Amount IS NULL OR CAST(Amount as decimal) = 0)
                OR (GstIncluded = 1 AND GstAmount IS NULL)
                OR (COALESCE(Description,'') = '')";
        }

        /// <summary>
        /// Returns the content to use as a part of a WHERE SQL statement, for whether to include GST-related income transactions, or anything but
        /// </summary>
        /// <param name="includeTransactionsWithGst">Whether to include transactions with GST</param>
        /// <returns>The content to use as a part of a WHERE SQL statement to filter income transactions based on whether they include GST</returns>
        public string GetGstIncludedCriterion(bool includeTransactionsWithGst)
        {
            // These two criteria are not complements. A row with GstIncluded = 1 and a NULL
            // GstAmount, or with a NULL GstIncluded, matches neither.
            if (!includeTransactionsWithGst)
            {
                return "(GstIncluded = 0)";
            }

            return "(GstIncluded = 1 AND GstAmount IS NOT NULL)";
        }
    }
}
