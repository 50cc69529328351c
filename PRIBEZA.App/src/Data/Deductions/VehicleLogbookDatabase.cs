/*
 * Builds and runs SQLite queries over vehicle logbooks in the user-data database as interpolated
 * SQL whose table and column names come from nameof. Most queries share one date filter,
 * GetLogbookFinancialYearSqlCriterion, which matches a column's tick value against a window from
 * the start of financial year financialYear - 4 to the end of financialYear.
 * GetFinancialYearCompletionInclusionSqlCriterion adds an open/finished filter to that window. Use
 * filters pair a trip flag equal to 1 with a percentage above 0. Row queries mostly use
 * DeferredQuery and run on enumeration, while counts and deletes run at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Data.Deductions
{
    /// <summary>
    /// Accessor for VehicleLogbookModel rows keyed by Guid. The parameterless constructor targets
    /// the user-data database, and the other constructor takes an existing connection and database
    /// type.
    /// </summary>
    public class VehicleLogbookDatabase : BaseDatabaseAccessor<VehicleLogbookModel, Guid>, IVehicleLogbookDatabase
    {
        public VehicleLogbookDatabase() : base(SQLiteDatabaseType.UserDataDatabase)
        {
        }

        public VehicleLogbookDatabase(SQLite.SQLiteConnection database, SQLiteDatabaseType databaseType) : base(
            database, databaseType)
        {
        }

        public IEnumerable<int> GetFinancialYears(CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = GetFinancialYearsSql($"{nameof(VehicleLogbookModel.LogbookStartDate)}", nameof(VehicleLogbookModel));
            // The completion filter is appended as a WHERE clause straight after the SQL from
            // GetFinancialYearsSql, and All appends nothing.
            if (inclusion == CompletionInclusion.Complete)
            {
                sql += $" WHERE {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL";
            }
            else if (inclusion == CompletionInclusion.Incomplete)
            {
                sql += $" WHERE {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NULL";
            }

            // Query materialises the rows immediately, and only the projection to each row's Value
            // is lazy.
            return DbAccessor.GetUserDatabaseConnection().Query<QueryResult<int>>(sql).Select(x => x.Value);
        }

        public IEnumerable<VehicleLogbookModel> GetVehicleLogbooks(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Ordering by finish date descending puts open logbooks last, because SQLite sorts
            // NULL below every other value.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        /// <summary>
        ///     This will return only unique logbooks per vehicles, having a non 0 work/business use
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="useInclusion">The inclusion for percentage typr</param>
        /// <param name="vehicleInclusion">Inclusion / filtering based on the type of vehicle (fuel type)</param>
        /// <param name="completionInclusion"></param>
        public int CountLatestLogbooksForVehicleTypeWithUsePercentage(int financialYear, UseInclusion useInclusion,
            VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All)
        {
            // The inner query groups by vehicle and, through SQLite's bare-column rule for a lone
            // MAX aggregate, keeps the columns of each vehicle's logbook with the latest start
            // date in the window. The use filter is applied only afterwards, so a vehicle whose
            // latest logbook lacks the use is not counted even if an earlier one has it. For
            // example, logbooks started in August with work 40% and in January with work 0 give no
            // work-use count for that vehicle.
            var sql =
                $@" SELECT COUNT(1)
                            FROM (
                                SELECT {nameof(VehicleLogbookModel)}.*, MAX({nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)})
                                FROM {nameof(VehicleLogbookModel)}
                                LEFT JOIN {nameof(VehicleModel)} on {nameof(VehicleModel)}._id = {nameof(VehicleLogbookModel)}.VehicleID
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, completionInclusion)}
                                AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                                GROUP BY {nameof(VehicleLogbookModel)}.VehicleID
                            )
                            WHERE {GetLogbookUseInclusionSqlCriterion(financialYear, useInclusion)}";

            return ExecuteScalar<int>(sql);
        }


        /// <summary>
        ///     This will return only unique logbooks per vehicles, having a non 0 work/business use
        ///     A vehicle can have mutiple logbooks.
        ///     It's a way to deal with the business rules around a vehicle that is being switched from being marked as Work use
        ///     to Business use whilst holding a logbook.
        ///     Making the guy enter 2 logbooks with the same odometer (one for Work, one for Business) and end up with 2 entries
        ///     in te DB
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="useInclusion">The inclusion for percentage typr</param>
        /// <param name="vehicleInclusion">Inclusion / filtering based on the type of vehicle (fuel type)</param>
        /// <param name="completionInclusion"></param>
        public IEnumerable<VehicleLogbookModel> GetLatestLogbooksForVehicleTypeWithUsePercentage(int financialYear,
            UseInclusion useInclusion, VehicleInclusion vehicleInclusion,
            CompletionInclusion completionInclusion = CompletionInclusion.All)
        {
            // Uses the same query shape as CountLatestLogbooksForVehicleTypeWithUsePercentage, but
            // returns at most one row per vehicle instead of the count.
            var sql =
                $@" SELECT *
                            FROM (
                                SELECT {nameof(VehicleLogbookModel)}.*, MAX({nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)})
                                FROM {nameof(VehicleLogbookModel)}
                                LEFT JOIN {nameof(VehicleModel)} on {nameof(VehicleModel)}._id = {nameof(VehicleLogbookModel)}.VehicleID
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, completionInclusion)}
                                AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                                GROUP BY {nameof(VehicleLogbookModel)}.VehicleID
                            )
                            WHERE {GetLogbookUseInclusionSqlCriterion(financialYear, useInclusion)}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        string GetLogbookUseInclusionSqlCriterion(int financialYear, UseInclusion inclusion)
        {
            // Each case requires both the trip flag set and a positive percentage. For example,
            // BusinessUse yields "(BusinessTripsFlag = 1 AND BusinessPercentage > 0)". Values
            // without a case return an empty string.
            switch (inclusion)
            {
                case UseInclusion.WorkUse: return $@" ({nameof(VehicleLogbookModel.WorkTripsFlag)} = 1 AND {nameof(VehicleLogbookModel.WorkUsePercentage)} > 0) ";
                case UseInclusion.BusinessUse: return $@" ({nameof(VehicleLogbookModel.BusinessTripsFlag)} = 1 AND {nameof(VehicleLogbookModel.BusinessPercentage)} > 0) ";
                case UseInclusion.SelfEducationUse: return $@" ({nameof(VehicleLogbookModel.SelfEducationTripsFlag)} = 1 AND {nameof(VehicleLogbookModel.SelfEducationPercentage)} > 0) ";
                default: return string.Empty;
            }
        }

        public IEnumerable<VehicleLogbookModel> GetVehicleLogbooksForVehicle(Guid vehicleId)
        {
            // Covers every financial year. The Guid is embedded in its default hyphenated text
            // form inside quotes, so rows match only when VehicleID holds that text.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE VehicleID = '{vehicleId}'
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetVehicleLogbooksForVehicle(Guid vehicleId, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Combines the window-and-completion fragment with the vehicle filter, and ordering by
            // finish date descending again puts open logbooks last.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                    AND VehicleID = '{vehicleId}'
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetOpenAndFutureLogbooksByVehicleId(Guid vehicleId, int financialYear)
        {
            // Requires an open logbook and uses includingFuture, so the start date has a lower
            // bound but no upper bound, and a logbook opened in a later year still matches. Every
            // matching row has a NULL finish date, so the ORDER BY leaves their relative order
            // unspecified.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NULL
                                    AND {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear, true)}
                                    AND VehicleID = '{vehicleId}'
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetClosedLogbooksByTypeAndVehicle(
            VehicleLogbookModel.LogbookType logbookType, Guid vehicleId, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Open logbooks are excluded only through inclusion, and with the default All they are
            // returned too. The record type is compared with the enum's integer value written as
            // quoted text.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                    AND VehicleID = '{vehicleId}'
                                    AND {nameof(VehicleLogbookModel.LogbookRecordType)} = '{(int)logbookType}'
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public int CountVehicleLogbooksForVehicle(Guid vehicleId, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Counts every logbook of the vehicle whose start falls in the window, not one per
            // vehicle.
            var sql =
                $@" SELECT Count(1)
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                AND VehicleID = '{vehicleId}'
                    ";

            return ExecuteScalar<int>(sql);
        }

        public int CountBusinessUseLogbooks(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Business use needs both a positive BusinessPercentage and BusinessTripsFlag set, and
            // either condition alone is not counted.
            var sql =
                $@" SELECT Count(1)
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                AND {nameof(VehicleLogbookModel.BusinessPercentage)} > 0
                                AND {nameof(VehicleLogbookModel.BusinessTripsFlag)} = 1
                    ";

            return ExecuteScalar<int>(sql);
        }

        public int CountLogbooksByTripType(TripModel.TripUseType tripType, int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // The criteria text starts with its own AND, so it sits straight after the window
            // filter. For a trip type without a case it is empty, and every logbook in the window
            // is counted.
            var sql =
                $@" SELECT Count(1)
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                                      {GetLogbookPercentageCriteria(tripType)}
                    ";

            return ExecuteScalar<int>(sql);
        }

        string GetLogbookPercentageCriteria(TripModel.TripUseType tripType)
        {
            // {0} takes the percentage column and {1} the flag column. SoleTrader maps to the
            // business columns, giving "AND BusinessPercentage > 0 AND BusinessTripsFlag = 1".
            var criteriaBase = "AND {0} > 0 AND {1} = 1";
            var criteria = string.Empty;
            switch (tripType)
            {
                case TripModel.TripUseType.SoleTrader:
                    criteria = string.Format(criteriaBase, nameof(VehicleLogbookModel.BusinessPercentage),
                        nameof(VehicleLogbookModel.BusinessTripsFlag));
                    break;
                case TripModel.TripUseType.Work:
                    criteria = string.Format(criteriaBase, nameof(VehicleLogbookModel.WorkUsePercentage),
                        nameof(VehicleLogbookModel.WorkTripsFlag));
                    break;
                case TripModel.TripUseType.SelfEducation:
                    criteria = string.Format(criteriaBase, nameof(VehicleLogbookModel.SelfEducationPercentage),
                        nameof(VehicleLogbookModel.SelfEducationTripsFlag));
                    break;
            }

            return criteria;
        }

        public IEnumerable<QueryResult<Guid>> GetVehicleIdsWithSelfEducationLogbooks(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // The id is aliased to Value so each row maps onto QueryResult<Guid>. The INNER JOIN
            // drops logbooks with no matching vehicle row, and without DISTINCT a vehicle with two
            // qualifying logbooks appears twice.
            var sql = $@"
                SELECT {nameof(VehicleModel)}._id as {nameof(QueryResult<object>.Value)}
                FROM {nameof(VehicleLogbookModel)}
                INNER Join {nameof(VehicleModel)} on {nameof(VehicleModel)}._id = {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.VehicleId)}
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.SelfEducationTripsFlag)} = 1
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.SelfEducationPercentage)} > 0 ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<Guid>>(sql);
        }

        public IEnumerable<QueryResult<Guid>> GetVehicleIdsWithWorkUseLogbooks(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Same shape as the self-education query, but filters on the work-use flag and
            // percentage.
            var sql = $@"
                SELECT {nameof(VehicleModel)}._id as {nameof(QueryResult<object>.Value)}
                FROM {nameof(VehicleLogbookModel)}
                INNER Join {nameof(VehicleModel)} on {nameof(VehicleModel)}._id = {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.VehicleId)}
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.WorkTripsFlag)} = 1
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.WorkUsePercentage)} > 0 ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<Guid>>(sql);
        }

        public int CountLogbooks(int financialYear)
        {
            // A logbook counts if its start date falls in the window or, when it has one, its
            // finish date does. A logbook that starts before the window and finishes inside it is
            // therefore included.
            var sql =
                $@" SELECT Count(1)
                            FROM {nameof(VehicleLogbookModel)}
                            WHERE {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear)}
                                OR ({nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL AND {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel.LogbookFinishDate)}", financialYear)} )
                    ";

            return ExecuteScalar<int>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetAllLogbooks(int financialYear)
        {
            // Uses the same start-or-finish window as CountLogbooks, returning the rows instead of
            // the count.
            var sql =
                $@" SELECT {nameof(VehicleLogbookModel)}.*
                            FROM {nameof(VehicleLogbookModel)}
                            WHERE {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear)}
                                OR ({nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL AND {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel.LogbookFinishDate)}", financialYear)} )
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public int DeleteVehicleLogbooksForVehicle(Guid vehicleId, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Deletes across all financial years, and inclusion only narrows by completion.
            // Execute returns the number of rows removed.
            var sql =
                $@" DELETE FROM {nameof(VehicleLogbookModel)}
                            WHERE VehicleID = '{vehicleId}'
                    ";
            if (inclusion == CompletionInclusion.Complete)
            {
                sql += $" AND {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL";
            }
            else if (inclusion == CompletionInclusion.Incomplete)
            {
                sql += $" AND {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NULL";
            }

            return DbAccessor.GetUserDatabaseConnection().Execute(sql);
        }

        public string GetFinancialYearCompletionInclusionSqlCriterion(int financialYear,
            CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Returns a WHERE fragment rather than a query. For Complete it reads "
            // LogbookStartDate BETWEEN <start ticks> AND <end ticks>  AND LogbookFinishDate IS NOT
            // NULL", with unqualified column names.
            var sql =
                $@" {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear)} ";
            if (inclusion == CompletionInclusion.Complete)
            {
                sql += $" AND {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL";
            }
            else if (inclusion == CompletionInclusion.Incomplete)
            {
                sql += $" AND {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NULL";
            }

            return sql;
        }

        public IEnumerable<VehicleLogbookModel> GetSelfEducationVehicleLogbooks(Guid vehicleId, int financialYear)
        {
            // Runs the vehicle-and-year query with All completion, then filters in memory on the
            // same flag-and-percentage rule the SQL helpers use.
            return GetVehicleLogbooksForVehicle(vehicleId, financialYear)
                .Where(x => x.SelfEducationPercentage > 0 && x.SelfEducationTripsFlag);
        }

        public IEnumerable<VehicleLogbookModel> GetWorkUseVehicleLogbooks(Guid vehicleId, int financialYear)
        {
            return GetVehicleLogbooksForVehicle(vehicleId, financialYear)
                .Where(x => x.WorkUsePercentage > 0 && x.WorkTripsFlag);
        }

        public IEnumerable<QueryResult<Guid>> GetVehicleIdsWithPercentageOnlyWithUseLogbooks(int financialYear,
            bool workUse, bool selfEdUse, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            // Only logbooks of record type WorkAndSelfEducation qualify.
            var sql = $@"
                SELECT {nameof(VehicleModel)}._id as {nameof(QueryResult<object>.Value)}
                FROM {nameof(VehicleLogbookModel)}
                INNER Join {nameof(VehicleModel)} on {nameof(VehicleModel)}._id = {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.VehicleId)}
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookRecordType)} = {(int)VehicleLogbookModel.LogbookType.WorkAndSelfEducation} ";
            // workUse takes precedence, so with both flags true only the work filter is added, and
            // with both false no use filter is added.
            if (workUse)
                sql += $@"
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.WorkTripsFlag)} = 1
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.WorkUsePercentage)} > 0";
            else if (selfEdUse)
                sql += $@"
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.SelfEducationTripsFlag)} = 1
                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.SelfEducationPercentage)} > 0";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<Guid>>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetLastestClosedTripTypeLogbook(
            Guid vehicleId, int financialYear)
        {
            // Only logbooks with a start odometer and a record type other than
            // WorkAndSelfEducation qualify. LIMIT 1 returns at most one row, and because NULL
            // finish dates sort last in descending order, a finished logbook is preferred over an
            // open one. An open logbook is returned only when none is finished.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {nameof(VehicleLogbookModel.StartOdometer)} IS NOT NULL
                                    AND {nameof(VehicleLogbookModel.LogbookRecordType)} <> {(int)VehicleLogbookModel.LogbookType.WorkAndSelfEducation}
                                    AND VehicleID = '{vehicleId}'
                                    AND {GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear)}
                                ORDER BY {nameof(VehicleLogbookModel.LogbookFinishDate)} DESC
                                LIMIT 1
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public IEnumerable<VehicleLogbookModel> GetOpenLogbook(Guid vehicleId)
        {
            // Covers every financial year and returns every open logbook the vehicle has, which
            // may be more than one.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE VehicleID = '{vehicleId}'
                                AND {nameof(VehicleLogbookModel.LogbookFinishDate)} IS NULL
                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
        }

        public VehicleLogbookModel GetFirstLogbookWithStartDateInAFinancialYear(Guid vehicleId, int financialYear)
        {
            // Uses the base GetFinancialYearSqlCriterion rather than the logbook window and takes
            // the earliest start date. FirstOrDefault yields null when nothing matches.
            var sql =
                $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE VehicleID = '{vehicleId}'
                                AND {nameof(VehicleLogbookModel.LogbookRecordType)} <> {(int)VehicleLogbookModel.LogbookType.WorkAndSelfEducation}
                                AND {GetFinancialYearSqlCriterion(nameof(VehicleLogbookModel.LogbookStartDate), financialYear)}
                                ORDER BY {nameof(VehicleLogbookModel.LogbookStartDate)} ASC  LIMIT 1

                    ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql).FirstOrDefault();
        }

        public static string GetLogbookFinancialYearSqlCriterion(string dateColumnName, int financialYear,
            bool includingFuture = false)
        {
            // Year 0 removes the date limit, running from DateTime.MinValue to MaxValue. Otherwise
            // the window runs from the start of financial year financialYear - 4 to the end of
            // financialYear, so 2024 gives the start of 2020 through the end of 2024. Both bounds
            // are written as ticks, so the comparison only works where the column holds tick
            // values.
            var startFyDate = financialYear == 0
                ? DateTime.MinValue
                : (financialYear - 4).GetStartOfFinancialYearDateTime();
            var endFyDate = financialYear == 0 ? DateTime.MaxValue : financialYear.GetEndOfFinancialYearDateTime();
            // With includingFuture only the lower bound is applied, so dates after the window's
            // end also match.
            if (includingFuture) return $" {dateColumnName} >= {startFyDate.Ticks} ";
            return $" {dateColumnName} BETWEEN {startFyDate.Ticks} AND {endFyDate.Ticks} ";
        }

        public IEnumerable<VehicleLogbookModel> GetLogbooksForFinanicalYears(List<int> financialYears)
        {
            var sqlCriteriaList = string.Empty;
            var listForJoin = new List<string>();

            // An empty list returns an empty list without running a query, since joining nothing
            // would leave an empty WHERE clause. A null list throws from Any.
            if (financialYears.Any())
            {
                foreach (var fyear in financialYears)
                    listForJoin.Add("(" + GetLogbookFinancialYearSqlCriterion(
                                            $"{nameof(VehicleLogbookModel.LogbookStartDate)}",
                                            fyear) + ")");

                // Each year's window is parenthesised and joined with OR, so [2023, 2024] gives "(
                // LogbookStartDate BETWEEN … ) OR ( … )". Overlapping windows still return each
                // row once because it is a single SELECT.
                sqlCriteriaList = string.Join(" OR ", listForJoin);

                var sql = $@" SELECT *
                                FROM {nameof(VehicleLogbookModel)}
                                WHERE {sqlCriteriaList}
                    ";

                return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleLogbookModel>(sql);
            }

            return new List<VehicleLogbookModel>();
        }
    }
}
