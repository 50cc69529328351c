/*
 * Answers the deductions screens' questions about expenses by building SQLite text for the
 * GeneralExpenseModel table and running it on the shared user connection from DbAccessor, either
 * as lazily enumerated row queries or as scalar counts and sums. Most WHERE clauses come from
 * GetSqlCriterion, which ANDs a financial-year window, a completion test and a client-type list,
 * each kept in its own parentheses. Completion rests on the one incomplete-expense rule in
 * GetIncompleteExpenseSqlCriterion, and "completely private" means a zero or null claim. Some
 * queries also reach VehicleLogbookModel or VehicleModel, through a correlated subquery or a left
 * join, to tie car expenses to logbooks and vehicles. Amounts are cast to a numeric type before
 * they are compared or summed.
 */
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
    /// Queries over the GeneralExpenseModel table in the user data database, with year,
    /// completeness, client type and deduction type filters built as SQL text. Date is stored as
    /// ticks.
    /// </summary>
    public class GeneralExpenseDatabase : BaseDatabaseAccessor<GeneralExpenseModel, Guid>, IGeneralExpenseDatabase
    {
        /// <summary>
        /// The largest amount an expense can hold.
        /// </summary>
        private const string MaximumAmount = "999999999.99";

        /// <summary>
        /// Uses the user data database type, which matches the DbAccessor.GetUserDatabaseConnection
        /// calls made by the queries below.
        /// </summary>
        public GeneralExpenseDatabase() : base(SQLiteDatabaseType.UserDataDatabase)
        {
        }

        /// <summary>
        /// The queries in this class that call DbAccessor directly use the shared user connection,
        /// whichever connection is passed in here.
        /// </summary>
        public GeneralExpenseDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType)
        {
        }

        /// <summary>
        /// The vehicle match is an equality test, so an expense with a null VehicleId never matches
        /// a logbook and is always returned. Only logbooks that are closed, with a finish date,
        /// exclude an expense; a vehicle with only an open logbook leaves its expenses in the
        /// result.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetExpensesWithoutLogbookForDeductionType(List<DeductionType> deductionTypes, int financialYear)
        {
            // Expenses of the types whose vehicle has no closed logbook in the logbook window.
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetFinancialYearSqlCriterion("GeneralExpenseModel.Date", financialYear)}
                            AND {GetDeductionTypesSqlCriterion(deductionTypes)}
                            AND NOT EXISTS (SELECT _id
                                            FROM VehicleLogbookModel
                                            WHERE VehicleLogbookModel.VehicleId = GeneralExpenseModel.VehicleId
                                            AND VehicleLogbookModel.LogbookFinishDate IS NOT NULL
                                            AND {VehicleLogbookDatabase.GetLogbookFinancialYearSqlCriterion("VehicleLogbookModel.LogbookStartDate", financialYear)})";

            // DeferredQuery runs the SQL only when the result is enumerated, but the SQL text is
            // fixed now.
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true)
        {
            // Hands the date column and this table's name to the shared helper, so the years come
            // from expense dates.
            return GetFinancialYears("Date", nameof(GeneralExpenseModel), addCurrentFinancialYear);
        }

        public int GetLastFinancialYear()
        {
            return GetLastFinancialYear("Date", nameof(GeneralExpenseModel));
        }

        /// <summary>
        /// The completion and client-type filters default to matching every expense, so only the
        /// year narrows the result unless the caller asks for more.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetExpenses(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetByFinancialYear(List<int> financialYears, List<ClientType> clientTypes = null)
        {
            // With no years the query is skipped, as the WHERE clause would be empty.
            if (financialYears == null || !financialYears.Any()) return Enumerable.Empty<GeneralExpenseModel>();

            // Each year becomes its own parenthesised window, and the windows are joined with OR.
            // Two years give "(window A) OR (window B)", and the whole chain is wrapped again
            // below so the client-type AND applies to all of them.
            var years = string.Join(" OR ", financialYears.Select(x => $"({GetFinancialYearSqlCriterion("Date", x)})"));
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE ({years})
                            AND {GetClientTypesSqlCriterion(clientTypes)}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesOfType(DeductionType type, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesOfTypeAndSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}
                            AND SubType = {(int)subType}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        /// <summary>
        /// A row whose SubType is NULL makes "&lt;&gt;" yield NULL, so it is left out here even
        /// though its sub-type differs.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetExpensesOfTypeAndNotOfSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}
                            AND SubType <> {(int)subType}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        /// <summary>
        /// Completely private expenses are removed with NOT, so only rows that claim a non-zero
        /// amount remain.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> GetExpensesOfTypeThatAreNotCompletelyPrivate(List<DeductionType> types, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}
                            AND {GetDeductionTypesSqlCriterion(types)}
                            AND NOT {GetCompletelyPrivateSqlCriterion()}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesThatAreNotCompletelyPrivate(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            // Passes no deduction type list and keeps the caller's year, completion and
            // client-type filters.
            return GetExpensesOfTypeThatAreNotCompletelyPrivate(null, financialYear, inclusion, clientTypes);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesOfSubType(DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND SubType = {(int)subType}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetCompletelyPrivateExpenses(int financialYear, List<ClientType> clientTypes)
        {
            // Only complete expenses are returned. A null claim counts as private, but it also
            // makes the expense incomplete, so such rows drop out here and only rows with an
            // explicit zero claim remain.
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, CompletionInclusion.Complete, clientTypes)}
                            AND {GetCompletelyPrivateSqlCriterion()}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesWithPhotos()
        {
            // COALESCE folds NULL into the empty string, so rows with a null path and rows with an
            // empty path are both left out.
            var sql = $@" SELECT GeneralExpenseModel.*
                            FROM GeneralExpenseModel
                            WHERE (COALESCE(PhotoPath,'') <> '')";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public decimal GetTotalExpenses(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            // In SQLite, a cast to a type named "decimal" gives NUMERIC affinity, so amounts are
            // summed as numbers. COALESCE inside the SUM makes a null claim add 0 rather than
            // being skipped.
            var sql = $@" SELECT SUM(COALESCE(CAST(ClaimAmount as decimal), 0))
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}";

            return ExecuteScalar<decimal>(sql);
        }

        public decimal GetTotalClaimAmountsForType(DeductionType type, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Same sum as GetTotalExpenses, limited to one deduction type and with no client-type
            // filter.
            var sql = $@" SELECT SUM(COALESCE(CAST(ClaimAmount as decimal), 0))
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}";

            return ExecuteScalar<decimal>(sql);
        }

        public decimal GetTotalClaimAmountsForTypeAndSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT SUM(COALESCE(CAST(ClaimAmount as decimal), 0))
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}
                            AND SubType = {(int)subType}";

            return ExecuteScalar<decimal>(sql);
        }

        public decimal GetTotalClaimAmountsForTypeAndNotOfSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // As in the matching list query, rows with a NULL SubType fail "<>" and are not added
            // to the total.
            var sql = $@" SELECT SUM(COALESCE(CAST(ClaimAmount as decimal), 0))
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion)}
                            AND Type = {(int)type}
                            AND SubType <> {(int)subType}";

            return ExecuteScalar<decimal>(sql);
        }

        public IEnumerable<QueryResult<DateTime, decimal, int>> GetClaimAmountsByMonth(int financialYear, List<ClientType> clientTypes = null)
        {
            // Ticks count 100-nanosecond steps from year 1, so dividing by 10000000 gives seconds
            // from year 1. Subtracting 62135596800, the seconds from year 1 to the Unix epoch,
            // gives Unix seconds for 'unixepoch'. STRFTIME then reduces any day in a month to that
            // month's first day (YYYY/MM/01), which is the group key.
            var sql = $@"
                SELECT
                    STRFTIME('%Y/%m/01', DATETIME(Date/10000000 - 62135596800, 'unixepoch')) as Value,
                    SUM(COALESCE(CAST(ClaimAmount as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM GeneralExpenseModel
                WHERE {GetSqlCriterion(financialYear, CompletionInclusion.Complete, clientTypes)}
                AND NOT {GetCompletelyPrivateSqlCriterion()}
                GROUP BY Value
                ORDER BY Value";

            // The month comes back as text and the sum as a floating-point value, so both are
            // converted here.
            var results = DbAccessor.GetUserDatabaseConnection().Query<QueryResult<string, double, int>>(sql);

            // A null Date gives a null group key, which becomes DateTime.MinValue, so that group
            // sorts first. The rows were already read into memory by Query, and this projection
            // and ordering are applied lazily over them.
            return results.Select(r => new QueryResult<DateTime, decimal, int>
            {
                Value = r.Value == null ? DateTime.MinValue : DateTime.Parse(r.Value),
                Value2 = (decimal)r.Value2,
                Value3 = r.Value3
            }).OrderBy(r => r.Value);
        }

        public IEnumerable<QueryResult<DeductionType, decimal, int>> GetClaimAmountsByType(int financialYear, List<ClientType> clientTypes = null)
        {
            // Only complete expenses that claim something are grouped by their stored Type
            // integer. sqlite-net maps that integer back to DeductionType, so the order follows
            // the enum's numeric values.
            var sql = $@"
                SELECT
                    Type AS Value,
                    SUM(COALESCE(CAST(ClaimAmount as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM GeneralExpenseModel
                WHERE {GetSqlCriterion(financialYear, CompletionInclusion.Complete, clientTypes)}
                AND NOT {GetCompletelyPrivateSqlCriterion()}
                GROUP BY Value
                ORDER BY Value";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<DeductionType, decimal, int>>(sql);
        }

        public IEnumerable<QueryResult<string, decimal, decimal, int>> GetClaimAmountsByCompleteAndPrivate(int financialYear, List<ClientType> clientTypes = null)
        {
            // Incompleteness is tested first, so an incomplete private expense counts as
            // 'Incomplete'. Value2 is the claimed total, Value3 the cost total, Value4 the count.
            var sql = $@"
                SELECT
                    CASE WHEN ({GetIncompleteExpenseSqlCriterion()}) THEN 'Incomplete'
                        ELSE CASE WHEN {GetCompletelyPrivateSqlCriterion()} THEN 'Private'
                        ELSE 'Complete' END END AS Value,
                    SUM(COALESCE(CAST(ClaimAmount as decimal), 0)) AS Value2,
                    SUM(COALESCE(CAST(Cost as decimal), 0)) AS Value3,
                    COUNT(*) AS Value4
                FROM GeneralExpenseModel
                WHERE {GetSqlCriterion(financialYear, CompletionInclusion.All, clientTypes)}
                GROUP BY Value";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<string, decimal, decimal, int>>(sql);
        }

        public IEnumerable<GeneralExpenseModel> GetExpensesForMonth(DateTime month, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            // The window runs from month to one millisecond before the same point a month later,
            // both ends inclusive. A month value on the first of a month covers that calendar
            // month; any other value covers a month-long span from that instant. No financial-year
            // filter applies.
            var sql = $@"
                SELECT *
                FROM GeneralExpenseModel
                WHERE Date BETWEEN {month.Ticks} AND {month.AddMonths(1).AddMilliseconds(-1).Ticks}
                AND {GetCompletionSqlCriterion(inclusion)}
                AND {GetClientTypesSqlCriterion(clientTypes)}
                ORDER BY Date DESC";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<GeneralExpenseModel>(sql);
        }

        public int CountInvalidClaimAmountRecords()
        {
            // MaximumAmount is spliced in as a numeric literal, so each cast amount is compared as
            // a number. A row is counted once even if both its claim and its cost are over the
            // limit.
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE CAST(ClaimAmount as decimal) > {MaximumAmount}
                            OR CAST(Cost as decimal) > {MaximumAmount}";

            return ExecuteScalar<int>(sql);
        }

        public int CountRecords(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}";

            return ExecuteScalar<int>(sql);
        }

        public int CountRecordsOfType(DeductionType type, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}
                            AND Type = {(int)type}";

            return ExecuteScalar<int>(sql);
        }

        public int CountRecordsOfTypeAndSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}
                            AND Type = {(int)type}
                            AND SubType = {(int)subType}";

            return ExecuteScalar<int>(sql);
        }

        public int CountRecordsOfTypeAndVehicleType(DeductionType type, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            // The LEFT JOIN keeps expenses with no matching vehicle, giving them null vehicle
            // columns for the vehicle-inclusion condition to test.
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            LEFT JOIN VehicleModel ON VehicleModel._id = GeneralExpenseModel.VehicleId
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}
                            AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                            AND Type = {(int)type}";

            return ExecuteScalar<int>(sql);
        }

        public int CountRecordsOfTypeAndNotOfSubType(DeductionType type, DeductionSubType subType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, inclusion, clientTypes)}
                            AND Type = {(int)type}
                            AND SubType <> {(int)subType}";

            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Only the car and motor vehicle deduction types are counted. There are no completion or
        /// client-type conditions in this query, only the year, the types and the logbook.
        /// </summary>
        public int CountCompleteWorkRelatedCarExpensesWithLogbookForTripType(int financialYear, TripModel.TripUseType tripType)
        {
            // Car expenses of the year whose vehicle has a closed logbook in the logbook window
            // recording the trip type's use.
            var logbookUse = tripType == TripModel.TripUseType.SelfEducation
                ? "VehicleLogbookModel.SelfEducationTripsFlag = 1 AND VehicleLogbookModel.SelfEducationPercentage > 0"
                : tripType == TripModel.TripUseType.SoleTrader
                    ? "VehicleLogbookModel.BusinessTripsFlag = 1 AND VehicleLogbookModel.BusinessPercentage > 0"
                    : "VehicleLogbookModel.WorkTripsFlag = 1 AND VehicleLogbookModel.WorkUsePercentage > 0";

            // EXISTS counts an expense once, even when several closed logbooks of its vehicle
            // match.
            var sql = $@" SELECT COUNT(*)
                            FROM GeneralExpenseModel
                            WHERE {GetFinancialYearSqlCriterion("GeneralExpenseModel.Date", financialYear)}
                            AND {GetDeductionTypesSqlCriterion(new List<DeductionType> { DeductionType.CarExpensesWorkSelfEd, DeductionType.MotorVehicleExpenses })}
                            AND EXISTS (SELECT _id
                                        FROM VehicleLogbookModel
                                        WHERE VehicleLogbookModel.VehicleId = GeneralExpenseModel.VehicleId
                                        AND VehicleLogbookModel.LogbookFinishDate IS NOT NULL
                                        AND {VehicleLogbookDatabase.GetLogbookFinancialYearSqlCriterion("VehicleLogbookModel.LogbookStartDate", financialYear)}
                                        AND {logbookUse})";

            return ExecuteScalar<int>(sql);
        }

        public int CountExpensesWithGstInRegistrationPeriods(int financialYear, List<DateRangeModel> gstRegisteredPeriods, bool withGst, CompletionInclusion completionInclusion = CompletionInclusion.All, DateRangeInclusion dateRangeInclusion = DateRangeInclusion.Inside)
        {
            // With no periods there is no date condition, so Outside counts every expense, the
            // same as for income.
            var sql = $@" SELECT COUNT(1)
                            FROM GeneralExpenseModel
                            WHERE {GetSqlCriterion(financialYear, completionInclusion)}
                            AND {(withGst ? "(GstIncluded = 1 AND GstAmount IS NOT NULL)" : "(GstIncluded = 0)")}";

            // An empty list is handled like null, so the date range helper is only ever given at
            // least one period.
            if (gstRegisteredPeriods != null && gstRegisteredPeriods.Any())
            {
                sql += $" AND {GetDateRangeCriterion("Date", gstRegisteredPeriods, dateRangeInclusion)}";
            }

            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Expenses in the financial year with the completion and client types asked for, as a
        /// parenthesised condition.
        /// </summary>
        public string GetSqlCriterion(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<ClientType> clientTypes = null)
        {
            // Each part is parenthesised because the incomplete test is a bare OR chain. Without
            // the brackets, "year AND Type IN (...) OR SubType = ..." would let rows of any year
            // through the SubType branch.
            return $"( ({GetFinancialYearSqlCriterion("Date", financialYear)}) AND ({GetCompletionSqlCriterion(inclusion)}) AND ({GetClientTypesSqlCriterion(clientTypes)}) )";
        }

        /// <summary>
        /// Complete, incomplete or every expense. A CASE is used for Complete, so a row whose
        /// incomplete test is NULL counts as complete rather than dropping out.
        /// </summary>
        public string GetCompletionSqlCriterion(CompletionInclusion inclusion = CompletionInclusion.All)
        {
            switch (inclusion)
            {
                case CompletionInclusion.Complete:
                    // Unlike the Incomplete branch, this never yields NULL.
                    return $" (CASE WHEN ({GetIncompleteExpenseSqlCriterion()}) THEN 0 ELSE 1 END) ";
                case CompletionInclusion.Incomplete:
                    // Here a NULL test rejects the row, so this branch and the Complete branch
                    // always split the rows between them, with no overlap and no gaps.
                    return $" ({GetIncompleteExpenseSqlCriterion()}) ";
                default:
                    // Always true, so All adds no condition and still gives callers a valid
                    // operand for AND.
                    return " (1 = 1) ";
            }
        }

        /// <summary>
        /// An expense is incomplete when its type or sub-type is left to choose later, its cost is
        /// missing, zero or over the limit, its claim is missing or over the limit, GST is flagged
        /// with no amount, or it has no description. A bare OR chain: callers parenthesise it.
        /// </summary>
        public string GetIncompleteExpenseSqlCriterion()
        {
            // Cost and ClaimAmount are treated differently: a zero cost makes an expense
            // incomplete, but a zero claim does not, because a zero claim marks a private expense.
            // TRIM(COALESCE(...)) treats a null description, an empty one and one made only of
            // spaces as missing.
            return $@"
                Type IN ({(int)DeductionType.Default}, {(int)DeductionType.ChooseLater})
                OR SubType = {(int)DeductionSubType.ChooseLater}
                OR (Cost IS NULL OR CAST(Cost as decimal) = 0 OR CAST(Cost as decimal) > {MaximumAmount})
                OR (ClaimAmount IS NULL OR CAST(ClaimAmount as decimal) > {MaximumAmount})
                OR (GstIncluded = 1 AND GstAmount IS NULL)
                OR (TRIM(COALESCE(Description,'')) = '')";
        }

        /// <summary>
        /// A completely private expense claims nothing of its cost.
        /// </summary>
        private static string GetCompletelyPrivateSqlCriterion()
        {
            // COALESCE makes a null claim count as 0, so an expense with no claim amount is also
            // completely private. Callers negate this with NOT, which needs the parentheses
            // supplied here.
            return " (COALESCE(CAST(ClaimAmount as decimal), 0) = 0) ";
        }

        /// <summary>
        /// Expenses of any of the client types; no types matches every expense.
        /// </summary>
        private static string GetClientTypesSqlCriterion(List<ClientType> clientTypes)
        {
            // The tautology keeps the surrounding "AND (...)" valid when there is nothing to
            // filter.
            if (clientTypes == null || !clientTypes.Any()) return " (1=1) ";

            // Types are spliced in as their integer values; for example, two types with values 1
            // and 3 give "ClientType IN (1,3)". Repeated types are harmless in IN, and a row with
            // a null ClientType never matches once a list is given.
            return $" ClientType IN ({string.Join(",", clientTypes.Select(x => (int)x))}) ";
        }
    }
}
