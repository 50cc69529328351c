/*
 * Finds vehicles in the user-data database that have general expenses in a financial year for the
 * given deduction types but no finished logbook starting inside that year's logbook window. The
 * SQL is assembled from shared criterion helpers, including the static logbook window from
 * VehicleLogbookDatabase, and runs lazily.
 */
using System;
using System.Collections.Generic;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using SQLite;

namespace PRIBEZA.App.Data.Deductions
{
    public class VehicleDatabase : BaseDatabaseAccessor<VehicleModel, Guid>, IVehicleDatabase
    {
        public VehicleDatabase() : base(SQLiteDatabaseType.UserDataDatabase)
        {
        }

        public VehicleDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType)
        {
        }

        public IEnumerable<VehicleModel> GetVehiclesWithoutClosedLogbookForDeductionTypes(
            List<DeductionType> deductionTypes, int financialYear, VehicleInclusion vehicleInclusion)
        {
            // The INNER JOIN keeps only vehicles with at least one matching expense, and DISTINCT
            // collapses a vehicle with several such expenses to one row. Expense dates use the
            // base financial-year criterion, while the logbook check uses the wider logbook window
            // without future dates. Open logbooks, whose finish date is NULL, never exclude a
            // vehicle. Results are ordered by VehicleAddedDate.
            var sql = $@"SELECT DISTINCT VehicleModel.*
                               FROM {nameof(VehicleModel)}
                               INNER JOIN {nameof(GeneralExpenseModel)}
                               ON {nameof(GeneralExpenseModel)}.{nameof(GeneralExpenseModel.VehicleId)} = {nameof(VehicleModel)}._id
                               AND {GetFinancialYearSqlCriterion(nameof(GeneralExpenseModel.Date), financialYear)}
							   AND {GetDeductionTypesSqlCriterion(deductionTypes)}
							   WHERE {GetVehicleInclusionSqlCriterion(vehicleInclusion)}
                               AND NOT EXISTS (SELECT _id
                                                 FROM {nameof(VehicleLogbookModel)}
                                                 WHERE {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.VehicleId)} = {nameof(VehicleModel)}._id
                                                    AND {nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookFinishDate)} IS NOT NULL
                                                    AND {VehicleLogbookDatabase.GetLogbookFinancialYearSqlCriterion($"{nameof(VehicleLogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)}", financialYear, false)})
                               ORDER BY {nameof(VehicleModel)}.{nameof(VehicleModel.VehicleAddedDate)}
                               ";
            // DeferredQuery runs the SQL only as the result is enumerated, on DbAccessor's user
            // connection.
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<VehicleModel>(sql);
        }
    }
}
