/*
 * Builds and runs SQLite queries on the user-data TripModel table for trip lists, counts, distance
 * totals, odometer lookups and logbook linking. Most queries are put together by string
 * interpolation from shared criterion builders. GetFinancialYearCompletionInclusionSqlCriterion
 * combines a base-class financial-year test on Date with the completeness rule in
 * AreTripsCompleteSqlCriterion. GetTripTypeSqlCriterion and the base-class vehicle-inclusion
 * criterion add further filters. Each builder returns a fragment that is parenthesised or starts
 * with (1=1), so it can sit between AND keywords. Row queries and updates run through
 * DbAccessor.GetUserDatabaseConnection(), and scalar counts and sums run through the inherited
 * ExecuteScalar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using SQLite;

namespace PRIBEZA.App.Data.Deductions
{
    /// <summary>
    /// The base accessor supplies the members used here but not defined here: ExecuteScalar, the
    /// financial-year and vehicle-inclusion criteria, and the financial-year listing helpers.
    /// </summary>
    public class TripDatabase : BaseDatabaseAccessor<TripModel, Guid>, ITripDatabase
    {
        /// <summary>
        /// The parameterless form targets the user-data database type.
        /// </summary>
        public TripDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }

        /// <summary>
        /// Takes an existing connection and database type and passes both to the base.
        /// </summary>
        public TripDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }

        /// <summary>
        /// Lists a year's trips filtered by completeness and, when tripTypes holds any values, by
        /// those use types. A null or empty list leaves the use type unrestricted, because
        /// GetTripTypeSqlCriterion then returns (1=1).
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetTrips(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND {GetTripTypeSqlCriterion(tripTypes)}
             ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Uses the same year and completeness filter as GetTrips, but for one use type, compared
        /// as the enum's integer value stored in TripType.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetTripsForUseType(TripModel.TripUseType tripUseType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND TripType = {(int)tripUseType}
             ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Limits results to one use type and to the vehicles the inclusion selects. The LEFT JOIN
        /// makes VehicleModel columns available to the WHERE clause.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetTripsForUseAndVehicleType(TripModel.TripUseType tripUseType, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            LEFT JOIN VehicleModel on VehicleModel._id = TripModel.VehicleId
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, completionInclusion)}
                            AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                            AND TripType = {(int)tripUseType}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Returns one vehicle's trips in the year, matched through the joined VehicleModel._id, so
        /// a trip whose vehicle row is absent is not returned. Trips are ordered by date, and trips
        /// on the same date are listed longest distance first.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetAllTripsByVehicleType(Guid vehicleId, int financialYear,
            VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            LEFT JOIN VehicleModel on VehicleModel._id = TripModel.VehicleId
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, completionInclusion)}
                            AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                            AND VehicleModel._id = '{vehicleId}'
                            ORDER BY Date ASC, TotalDistance DESC";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }
        
        /// <summary>
        /// Returns complete business trips in the year for vehicles selected by
        /// CarsIOwnLeaseOrHirePurchase whose CanClaimFlag is stored as 0 (Convert.ToInt32(false)).
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetNonDeductibleTrips(int financialYear)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            LEFT JOIN VehicleModel on VehicleModel._id = TripModel.VehicleId
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                            AND {GetVehicleInclusionSqlCriterion(VehicleInclusion.CarsIOwnLeaseOrHirePurchase)}
                            AND TripModel.TripType = {(int)TripModel.TripUseType.Business}
                            AND TripModel.CanClaimFlag = {Convert.ToInt32(false)}";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Filters only on year, use type and claim flag, with no completeness test, so incomplete
        /// trips are included.
        /// </summary>
        public IEnumerable<TripModel> GetTripsByFinancialYearAndTripUseTypeAndClaimable(TripModel.TripUseType tripUseType, bool claimable, int financialYear)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearSqlCriterion("Date", financialYear)}
                            AND TripType = {(int)tripUseType}
                            AND CanClaimFlag = {Convert.ToInt32(claimable)}
            ";
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Uses no join; the vehicle is matched directly on TripModel.VehicleId as a quoted Guid
        /// string.
        /// </summary>
        public IEnumerable<TripModel> GetTripsForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND VehicleId = '{vehicleId}'
            ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Logbook trips are not limited to one financial year; only completeness and the
        /// VehicleLogbookId link apply.
        /// </summary>
        public IEnumerable<TripModel> GetTripsForLogbook(Guid logbookId, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetCompletionInclusionSqlCriterion(inclusion)}
                            AND VehicleLogbookId = '{logbookId}'
            ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// The INNER JOIN drops trips without a matching vehicle and keeps only owned, leased or
        /// hire-purchase cars. Private trips are excluded, readings and distance must be within the
        /// 999999999.99 cap, and each trip must pass the completeness rule.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetValidTripsForUploadByFinancialYear(int financialYear)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                                INNER JOIN VehicleModel on VehicleModel._id = TripModel.VehicleId
                                    AND VehicleModel.VehicleOwnership = {(int)VehicleOwnership.OwnLeaseOrHirePurchase}
                                    AND VehicleModel.VehicleCapacity = {(int)VehicleCapacity.Car}
                            WHERE {GetFinancialYearSqlCriterion("TripModel.Date", financialYear)}
                                AND TripModel.TripType <> {(int)TripModel.TripUseType.Private}
                                AND (TripModel.StartOdometer is null OR TripModel.StartOdometer <= 999999999.99)
                                AND (TripModel.EndOdometer is null OR TripModel.EndOdometer <= 999999999.99)
                                AND TripModel.TotalDistance <= 999999999.99
                                AND {AreTripsCompleteSqlCriterion()}";

            // For financial years after 2022, only trips flagged claimable are kept; for 2022 and
            // earlier the flag is not checked. The clause is appended after the completeness
            // criterion, so the AND chain stays well-formed.
            if (financialYear > 2022)
            {
                sql += $@" AND CanClaimFlag = {Convert.ToInt32(true)}";
            }

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Returns the year test on Date, plus a completeness test unless inclusion is All; no case
        /// matches All, so nothing is appended for it. For Complete the result has the form "(
        /// (year) AND (complete) )". The outer parentheses let callers place it between ANDs
        /// without precedence problems.
        /// </summary>
        public string GetFinancialYearCompletionInclusionSqlCriterion(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" ({GetFinancialYearSqlCriterion("Date", financialYear)}) ";

            switch (inclusion)
            {
                case CompletionInclusion.Complete:
                    sql += $@" AND ({AreTripsCompleteSqlCriterion()}) ";
                    break;
                // The CASE form counts a completeness result of NULL as incomplete. CASE WHEN NULL
                // falls through to 1, whereas NOT(NULL) would be NULL and leave the row out of
                // both sets. For example, a trip with a NULL TotalDistance makes the comparison
                // NULL and is still listed as incomplete.
                case CompletionInclusion.Incomplete:
                    sql += $@" AND (CASE WHEN ({AreTripsCompleteSqlCriterion()}) THEN 0 ELSE 1 END) ";
                    break;
            }

            return $"({sql})";
        }

        /// <summary>
        /// A completeness-only variant with no year filter. The leading (1=1) gives each appended
        /// AND a left operand, and for All the fragment is just (1=1). It has no outer parentheses,
        /// but it holds only ANDs, so joining it with AND keeps its meaning.
        /// </summary>
        public string GetCompletionInclusionSqlCriterion(CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" (1=1) ";

            switch (inclusion)
            {
                case CompletionInclusion.Complete:                    
                    sql += $@" AND ({AreTripsCompleteSqlCriterion()}) ";
                    break;
                case CompletionInclusion.Incomplete:
                    sql += $@" AND (CASE WHEN ({AreTripsCompleteSqlCriterion()}) THEN 0 ELSE 1 END) ";
                    break;
            }

            return sql;
        }

        /// <summary>
        /// The completeness rule shared by every filter in this class. A trip is complete when its
        /// distance is above zero and within the cap, any odometer readings present are within the
        /// cap, a vehicle id is set, and its Description is not blank after trimming.
        /// Point-to-point and GPS trips also need each end described by at least one of location
        /// text, latitude or longitude, and odometer-tracked trips need both readings. For example,
        /// a GPS trip with a blank EndLocation but an EndLatitude still has an end and can be
        /// complete.
        /// </summary>
        protected string AreTripsCompleteSqlCriterion()
        {
            return $@"
            (
                --are trips complete
                TripModel.TotalDistance > 0
                AND TripModel.TotalDistance <= 999999999.99
                AND NOT (TripModel.StartOdometer IS NOT NULL AND TripModel.StartOdometer > 999999999.99)
                AND NOT (TripModel.EndOdometer IS NOT NULL AND TripModel.EndOdometer > 999999999.99)
                AND NOT TripModel.VehicleId is null
                AND NOT TripModel.VehicleId = '00000000-0000-0000-0000-000000000000'
                AND TRIM(COALESCE(TripModel.Description, '')) <> ''
                --{nameof(TripModel.TrackingMethod.P2P)} trips cannot be complete if they do not have a StartLocation and EndLocation
                AND NOT (TripModel.TripTrackingMethod = {(int)TripModel.TrackingMethod.P2P} AND ((TRIM(COALESCE(TripModel.EndLocation, '')) = '' AND TRIM(COALESCE(TripModel.EndLatitude, '')) = '' AND TRIM(COALESCE(TripModel.EndLongtitude, '')) = '') OR (TRIM(COALESCE(TripModel.StartLocation, '')) = '' AND TRIM(COALESCE(TripModel.StartLatitude, '')) = '' AND TRIM(COALESCE(TripModel.StartLongtitude, '')) = '')))
                --{nameof(TripModel.TrackingMethod.GPS)} trips cannot be complete if they do not have a StartLocation and EndLocation
                AND NOT (TripModel.TripTrackingMethod = {(int)TripModel.TrackingMethod.GPS} AND ((TRIM(COALESCE(TripModel.EndLocation, '')) = '' AND TRIM(COALESCE(TripModel.EndLatitude, '')) = '' AND TRIM(COALESCE(TripModel.EndLongtitude, '')) = '') OR (TRIM(COALESCE(TripModel.StartLocation, '')) = '' AND TRIM(COALESCE(TripModel.StartLatitude, '')) = '' AND TRIM(COALESCE(TripModel.StartLongtitude, '')) = '')))
                --{nameof(TripModel.TrackingMethod.Odometer)} trips cannot be complete if they do not have a StartOdometer and EndOdometer
                AND NOT (TripModel.TripTrackingMethod = {(int)TripModel.TrackingMethod.Odometer} AND (TRIM(COALESCE(TripModel.StartOdometer, '')) = '' OR TRIM(COALESCE(TripModel.EndOdometer, '')) = '' ))
            )";
        }

        /// <summary>
        /// Delegates to the base helper with the Date column and the TripModel table, passing
        /// addCurrentFinancialYear through.
        /// </summary>
        public IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true)
        {
            return GetFinancialYears("Date", nameof(TripModel), addCurrentFinancialYear);
        }

        /// <summary>
        /// Base-class lookup over TripModel.Date.
        /// </summary>
        public int GetLastFinancialYear()
        {
            return GetLastFinancialYear("Date", nameof(TripModel));
        }

        /// <summary>
        /// COUNT(1) yields 0 rather than NULL when nothing matches, so the int scalar always has a
        /// value even for an empty result.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public int CountTripsForUseType(TripModel.TripUseType useType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(1)
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND TripType = {(int)useType}";
            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// The count counterpart of GetTripsForUseAndVehicleType, with the same join and filters.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public int CountTripsForUseAndVehicleType(TripModel.TripUseType useType, int financialYear, VehicleInclusion vehicleInclusion,
            CompletionInclusion completionInclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(1)
                            FROM TripModel
                                LEFT JOIN VehicleModel on VehicleModel._id = TripModel.VehicleId
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, completionInclusion)}
                            AND {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                            AND TripType = {(int)useType}";
            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Counts by ClientType, stored as the enum's integer value.
        /// </summary>
        public int CountTripsForClientType(ClientType clientType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(1)
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND ClientType = {(int)clientType}";
            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Counts every trip in the year that passes the chosen completeness filter.
        /// </summary>
        public int CountTrips(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(1)
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}";
            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Counts the vehicle's trips by direct VehicleId match, with no join to VehicleModel.
        /// </summary>
        public int CountTripsForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT COUNT(1)
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND VehicleId = '{vehicleId}'
            ";
            return ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Totals claimable distance for one vehicle in the year. Each Guid in tripsToExclude adds
        /// its own "AND TripModel._id &lt;&gt; '...'" clause, so excluding two trips appends two
        /// clauses. A null or empty sequence leaves the query unchanged.
        /// </summary>
        public decimal SumDeductibleTripsDistanceForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, IEnumerable<Guid> tripsToExclude = null)
        {
            var sql = $@" SELECT SUM(TotalDistance)
                            FROM TripModel
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, inclusion)}
                            AND VehicleId = '{vehicleId}'
                            AND CanClaimFlag = 1
            ";

            if (tripsToExclude != null)
            {
                foreach (var trip in tripsToExclude)
                {
                    sql += $@" AND TripModel._id <> '{trip}' ";
                }
            }
            return ExecuteScalar<decimal>(sql);
        }

        /// <summary>
        /// Sums distance for the year over the chosen use types with no completeness filter, so
        /// incomplete trips count toward the total.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public decimal GetTotalKmsTravelled(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@" SELECT SUM(TotalDistance)
                            FROM TripModel
                            WHERE {GetFinancialYearSqlCriterion("Date", financialYear)}
                            AND {GetTripTypeSqlCriterion(tripTypes)}
             ";
            return ExecuteScalar<decimal>(sql);
        }

        /// <summary>
        /// Picks the latest trip by CreatedDate, the order in which trips were recorded, not the
        /// trip Date. FirstOrDefault yields null when the year has no trips.
        /// </summary>
        public TripModel GetLatestTrip(int financialYear)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearSqlCriterion("TripModel.Date", financialYear)}
                            ORDER BY CreatedDate DESC
                            LIMIT 1";

            return DbAccessor.GetUserDatabaseConnection().Query<TripModel>(sql).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same ordering as GetLatestTrip, limited to trips the completeness rule marks
        /// incomplete; returns null if there are none.
        /// </summary>
        public TripModel GetLatestIncompleteTrip(int financialYear)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE {GetFinancialYearSqlCriterion("TripModel.Date", financialYear)}
                            AND {GetCompletionInclusionSqlCriterion(CompletionInclusion.Incomplete)}
                            ORDER BY CreatedDate DESC
                            LIMIT 1";

            return DbAccessor.GetUserDatabaseConnection().Query<TripModel>(sql).FirstOrDefault();
        }

        /// <summary>
        /// Returns the vehicle's earliest trip by Date across all years, or null when it has none.
        /// </summary>
        public TripModel GetEarliestTripForVehicle(Guid vehicleId, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE VehicleId = '{vehicleId}'
                            ORDER BY Date ASC
                            LIMIT 1
            ";

            return DbAccessor.GetUserDatabaseConnection().Query<TripModel>(sql).FirstOrDefault();
        }

        /// <summary>
        /// Finds point-to-point and GPS trips where an end has both coordinates but no location
        /// text, checking the start and the end separately. Unlike the completeness rule, no TRIM
        /// is applied here, so a whitespace-only location does not count as missing.
        /// </summary>
        public IEnumerable<TripModel> GetInvalidAddressTrips()
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE (TripTrackingMethod = {(int)TripModel.TrackingMethod.P2P} OR TripTrackingMethod = {(int)TripModel.TrackingMethod.GPS})
                            AND
                            (
                                (COALESCE (StartLocation, '') = '' AND COALESCE (StartLatitude, '') <> '' AND
                                    COALESCE (StartLongtitude, '') <> '' )
                                    OR
                                (COALESCE (EndLocation, '') = '' AND COALESCE (EndLongtitude, '') <> '' AND
                                    COALESCE (EndLatitude, '') <> '')
                            )";
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Collects readings for one vehicle around a day, for trips with tracking method 0. It
        /// takes every such trip on that day, plus the trip before the day with the highest start
        /// reading and the trip after it with the lowest, ordered by start reading. Together these
        /// bracket the day's readings with their nearest neighbours on either side.
        /// </summary>
        public IEnumerable<TripOdometerReadingModel> GetTripsOdometerReadings(Guid vehicleId, DateTime date, TripOdometerReadingModel excludeTripReading = null)
        {
            var excludeTrips = string.Empty;

            // excludeTrips ends in "AND" so it can prefix the criteria in each of the three
            // subqueries; when it is empty, those criteria stand alone. A row is left out if
            // either its start or its end reading equals the matching reading of
            // excludeTripReading.
            if (excludeTripReading != null)
            {
                excludeTrips =  $@"StartOdometer <> {excludeTripReading.StartReading} AND " +
                                $@"EndOdometer <> {excludeTripReading.EndReading} AND ";
            }

            // Date holds DateTime ticks, so the window runs from midnight to one millisecond
            // before the next midnight. For example, 5 March covers 5 March 00:00:00.000 to
            // 23:59:59.999.
            var dateFromTicks = date.Date.Ticks;
            var dateToTicks = date.Date.AddDays(1).AddMilliseconds(-1).Ticks;
            var sql = $@"SELECT StartOdometer AS StartReading, EndOdometer AS EndReading, Date AS TripDate FROM
                    (
                        SELECT StartOdometer, EndOdometer, Date
                        FROM TripModel
                        WHERE {excludeTrips}
                        (Date BETWEEN {dateFromTicks} AND {dateToTicks}) AND TripTrackingMethod = 0 AND VehicleId = '{vehicleId}'
                    UNION ALL
                        SELECT StartOdometer, EndOdometer, Date
                        FROM TripModel
                        WHERE TripModel._id = (SELECT M._id FROM TripModel M WHERE {excludeTrips} Date <  {dateFromTicks} AND TripTrackingMethod = 0 AND VehicleId = '{vehicleId}'
                        ORDER BY M.StartOdometer DESC LIMIT 1)
                    UNION ALL
                        SELECT StartOdometer, EndOdometer, Date
                        FROM TripModel
                        WHERE TripModel._id = (SELECT M._id FROM TripModel M WHERE {excludeTrips} Date >  {dateToTicks}  AND TripTrackingMethod = 0 AND VehicleId = '{vehicleId}'
                        ORDER BY M.StartOdometer ASC LIMIT 1)
                    )
                    ORDER BY StartOdometer ASC";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripOdometerReadingModel>(sql);
        }

        /// <summary>
        /// Finds the single lowest (isLowestReading true, ASC) or highest (DESC) value recorded for
        /// a vehicle. It checks trip start readings, logbook start readings, and financial-year
        /// start and end readings. Each source contributes its own extreme, and the outer ORDER BY
        /// ... LIMIT 1 picks the overall one. StartReading and EndReading both carry that value,
        /// with the date of its source.
        /// </summary>
        public IEnumerable<TripOdometerReadingModel> GetLowestOrHighestOdometerReading(Guid vehicleId, bool isLowestReading = true)
        {
            var sort = "DESC";

            if (isLowestReading)
            {
                sort = "ASC";
            }

            // Financial-year readings are dated 1 July of FinancialYear minus one for the start
            // and 30 June 23:59:59 of FinancialYear for the end. For example, FinancialYear 2024
            // gives 2023-07-01 and 2024-06-30 23:59:59. strftime seconds are then shifted and
            // multiplied by 10000000 so they compare with the tick dates of the other sources.
            var sql = $@"SELECT StartOdometer AS StartReading, StartOdometer AS EndReading, Date AS TripDate FROM
                            (   SELECT Date, StartOdometer FROM (
	                                SELECT Date, StartOdometer FROM TripModel
	                                WHERE VehicleId = '{vehicleId}'
	                                AND StartOdometer IS NOT NULL
	                                ORDER BY StartOdometer {sort} LIMIT 1)
                            UNION ALL
	                            SELECT Date, StartOdometer FROM(
	                                SELECT LogbookStartDate AS Date, StartOdometer FROM VehicleLogbookModel
	                                WHERE VehicleId = '{vehicleId}'
	                                AND StartOdometer IS NOT NULL
	                                ORDER BY StartOdometer {sort} LIMIT 1)
                            UNION ALL
                                SELECT  Date, StartOdometer FROM(
	                                SELECT ((strftime('%s', (FinancialYear - 1) || '-07-01') + 62135596800) * 10000000)  AS Date, StartOdometerReading AS StartOdometer
                                    FROM FinancialYearOdometerReadingModel
	                                WHERE VehicleId =  '{vehicleId}'
	                                AND StartOdometerReading IS NOT NULL
	                                ORDER BY StartOdometerReading {sort} LIMIT 1)
							UNION ALL
	                            SELECT  Date, StartOdometer FROM(
	                                SELECT ((strftime('%s', FinancialYear || '-06-30 23:59:59') + 62135596800) * 10000000)  AS Date, EndOdometerReading AS StartOdometer
                                    FROM FinancialYearOdometerReadingModel
	                                WHERE VehicleId =  '{vehicleId}'
	                                AND EndOdometerReading IS NOT NULL
	                                ORDER BY EndOdometerReading {sort} LIMIT 1)
                            )
                            ORDER BY StartOdometer {sort} LIMIT 1";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripOdometerReadingModel>(sql);
        }

        /// <summary>
        /// Sums claimable, odometer-tracked trips of one use type that are linked to the logbook.
        /// Linked trips tracked any other way are not counted.
        /// </summary>
        public decimal GetTotalTripTypeDistanceForLogbook(Guid logbookId, TripModel.TripUseType type)
        {
            var sql = $@" SELECT SUM(TotalDistance)
                            FROM TripModel
                            WHERE TripType = {(int)type}
                            AND TripTrackingMethod = {(int)TripModel.TrackingMethod.Odometer}
                            AND VehicleLogbookId = '{logbookId}'
                            AND CanClaimFlag = 1
            ";
            return ExecuteScalar<decimal>(sql);
        }

        /// <summary>
        /// Links every odometer-tracked trip of the vehicle whose start reading is at or above
        /// startLogbookReading to the logbook, replacing any existing link, and returns the number
        /// of rows updated. With a start reading of 50000, a trip starting at 50000 is linked and
        /// one starting at 49999 is not.
        /// </summary>
        public int AddTripsToLogbook(decimal startLogbookReading, Guid logbookId, Guid vehicleId)
        {
            var sql = $@"UPDATE TripModel
                        SET VehicleLogbookId = '{logbookId}'
                        WHERE VehicleId = '{vehicleId}'
                        AND TripTrackingMethod = {(int)TripModel.TrackingMethod.Odometer}
                        AND StartOdometer >= {startLogbookReading}
                    ";

            return DbAccessor.GetUserDatabaseConnection().Execute(sql);
        }

        /// <summary>
        /// Unlinks this logbook's odometer-tracked trips for the vehicle that start at or beyond
        /// closeReading, and returns the number of rows changed. Trips starting below closeReading
        /// stay linked.
        /// </summary>
        public int RemoveLogbookForTripsOutsideLogbookPeriod(DateTime logbookCloseDate, Guid logbookId, decimal closeReading, Guid vehicleId)
        {
            var sql = $@"UPDATE TripModel
                        SET VehicleLogbookId = NULL
                        WHERE VehicleId = '{vehicleId}'
                        AND TripTrackingMethod = {(int)TripModel.TrackingMethod.Odometer}
                        AND StartOdometer >= {closeReading}
                        AND VehicleLogbookId = '{logbookId}'";

            return DbAccessor.GetUserDatabaseConnection().Execute(sql);
        }

        /// <summary>
        /// Gives monthly distance and count for complete, non-private trips in the year. The tick
        /// value in Date is scaled and shifted so SQLite's 'unixepoch' modifier can read it, then
        /// formatted as 'YYYY/MM/01', so every trip in a month shares one group key.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<QueryResult<DateTime, decimal, int>> GetDistancesByMonth(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@"
                SELECT
                    strftime('%Y/%m/01', datetime(Date/10000000 - 62135596800, 'unixepoch')) as Value,
                    SUM(coalesce(CAST(TotalDistance as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM TripModel
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                AND {GetTripTypeSqlCriterion(tripTypes)}
                AND TripType <> {(int)TripModel.TripUseType.Private}
                GROUP BY Value
                ORDER BY Value";

            // Query reads the month as text and the sum as double. Each row is then mapped: the
            // text is parsed with DateTime.Parse, a NULL month becomes DateTime.MinValue, and the
            // sum is cast to decimal. The mapped rows are ordered by month again.
            var queryResult = DbAccessor.GetUserDatabaseConnection().Query<QueryResult<string, double, int>>(sql);

            return queryResult.Select(r => new QueryResult<DateTime, decimal, int>
            {
                Value = r.Value == null ? DateTime.MinValue : DateTime.Parse(r.Value),
                Value2 = (decimal)r.Value2,
                Value3 = r.Value3
            }).OrderBy(r => r.Value);
        }

        /// <summary>
        /// Returns complete, non-private trips in the year for the vehicle with this registration.
        /// The registration is bound as a ? parameter rather than interpolated, and a null
        /// registration is bound as an empty string.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        [SuppressMessage("ReSharper", "ParameterHidesMember")]
        public IEnumerable<TripModel> GetCompletedTripsForVehicle(int financialYear, string vehicle, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            INNER JOIN VehicleModel ON TripModel.VehicleId = VehicleModel._id
                            WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                            AND {GetTripTypeSqlCriterion(tripTypes)}
                            AND TripType <> {(int) TripModel.TripUseType.Private}
                            AND VehicleRegistration = ?
             ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql, vehicle ?? string.Empty);
        }

        /// <summary>
        /// Gives distance and trip count per use type over complete, non-private trips in the year.
        /// Groups are keyed by the stored integer and read back as the enum.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<QueryResult<TripModel.TripUseType, decimal, int>> GetDistancesByUseType(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@"
                SELECT
                    TripType as Value,
                    SUM(coalesce(CAST(TotalDistance as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM TripModel
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                AND {GetTripTypeSqlCriterion(tripTypes)}
                AND TripType <> {(int)TripModel.TripUseType.Private}
                GROUP BY Value
                ORDER BY Value";

            var queryResult = DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<TripModel.TripUseType, decimal, int>>(sql);

            return queryResult.OrderBy(r => r.Value2.ToString());
        }

        /// <summary>
        /// Gives distance and trip count per tracking method over complete, non-private trips in
        /// the year, keyed by the stored integer and read back as the enum.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<QueryResult<TripModel.TrackingMethod, decimal, int>> GetDistancesByTrackingMethod(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@"
                SELECT
                    TripTrackingMethod as Value,
                    SUM(coalesce(CAST(TotalDistance as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM TripModel
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                AND {GetTripTypeSqlCriterion(tripTypes)}
                AND TripType <> {(int)TripModel.TripUseType.Private}
                GROUP BY Value
                ORDER BY Value";

            var queryResult = DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<TripModel.TrackingMethod, decimal, int>>(sql);

            return queryResult.OrderBy(r => r.Value2.ToString());
        }

        /// <summary>
        /// Gives totals per registration. The INNER JOIN drops trips with no vehicle row, and
        /// vehicles sharing a registration fall into one group.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<QueryResult<string, decimal, int>> GetDistancesByVehicle(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@"
                SELECT
                    VehicleRegistration as Value,
                    SUM(coalesce(CAST(TotalDistance as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM TripModel
                INNER JOIN VehicleModel ON TripModel.VehicleId = VehicleModel._id
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear, CompletionInclusion.Complete)}
                AND {GetTripTypeSqlCriterion(tripTypes)}
                AND TripType <> {(int)TripModel.TripUseType.Private}
                GROUP BY Value
                ORDER BY Value";

            var queryResult = DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<string, decimal, int>>(sql);

            return queryResult.OrderBy(r => r.Value2.ToString());
        }

        /// <summary>
        /// Returns trips from month's tick value up to one millisecond before the same instant a
        /// month later, so callers pass the first instant of a month. For example, 1 March 00:00
        /// covers all of March. Private trips are excluded, the newest come first, and no
        /// financial-year filter applies.
        /// </summary>
        public IEnumerable<TripModel> GetTripsForMonth(DateTime month, CompletionInclusion inclusion = CompletionInclusion.All)
        {
            var sql = $@"
                SELECT
                    *
                FROM TripModel
                WHERE Date BETWEEN {month.Ticks} AND {month.AddMonths(1).AddMilliseconds(-1).Ticks}
                AND {GetCompletionInclusionSqlCriterion(inclusion)}
                AND TripType <> {(int)TripModel.TripUseType.Private}
                ORDER BY Date DESC";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Splits the year's trips into 'Incomplete', 'Private' and 'Complete' groups, each with
        /// total distance and count. Incompleteness is tested first, so an incomplete private trip
        /// goes to 'Incomplete' and only complete private trips go to 'Private'. The WHERE clause
        /// uses the All inclusion, so every group can appear.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<QueryResult<string, decimal, int>> GetDistancesByCompleteAndPrivate(int financialYear, List<TripModel.TripUseType> tripTypes = null)
        {
            var sql = $@"
                SELECT
                    CASE WHEN({GetCompletionInclusionSqlCriterion(CompletionInclusion.Incomplete)}) THEN 'Incomplete'
                        ELSE CASE WHEN(TripType = {(int)TripModel.TripUseType.Private}) THEN 'Private'
                        ELSE 'Complete' END END AS Value,
                    SUM(COALESCE(CAST(TotalDistance as decimal), 0)) AS Value2,
                    COUNT(*) AS Value3
                FROM TripModel
                WHERE {GetFinancialYearCompletionInclusionSqlCriterion(financialYear)}
                AND {GetTripTypeSqlCriterion(tripTypes)}
                GROUP BY Value";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<QueryResult<string, decimal, int>>(sql);
        }

        /// <summary>
        /// Returns trips with IsFavourite = 1 across all years, with no completeness filter.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public IEnumerable<TripModel> GetFavouriteTrips() 
        {
            var sql = $@" SELECT TripModel.*
                            FROM TripModel
                            WHERE (IsFavourite = 1)
             ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<TripModel>(sql);
        }

        /// <summary>
        /// Builds a TripType IN filter from the list's integer values, in list order, keeping
        /// duplicates as repeated values. A null or empty list returns (1=1) so the surrounding AND
        /// chain still parses. For example, two types with values a and b give " (TripType IN
        /// (a,b))".
        /// </summary>
        private string GetTripTypeSqlCriterion(List<TripModel.TripUseType> tripTypes)
        {
            if (tripTypes == null || !tripTypes.Any())
            {
                return " (1=1)";
            }

            var tripTypeSql = string.Empty;

            foreach (var tripType in tripTypes)
            {
                // The first value opens "TripType IN (" and each later one adds ",value". The
                // closing parenthesis of the IN list is added in the return, together with the
                // outer wrapper.
                if (string.IsNullOrEmpty(tripTypeSql))
                {
                    tripTypeSql = $"TripType IN ({(int)tripType}";
                }
                else
                {
                    tripTypeSql += $",{(int)tripType}";
                }
            }

            return $" ({tripTypeSql}))";
        }
    }
}
