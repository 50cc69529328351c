/*
 * Reads, clears and deletes rows of the FinancialYearOdometerReadingModel table with raw SQL using
 * positional ? parameters, filtered by financial year and vehicle id. Every statement runs on the
 * connection from DbAccessor.GetUserDatabaseConnection(), and the select methods return deferred
 * sequences.
 */
using System;
using System.Collections.Generic;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using Environment = System.Environment;

namespace PRIBEZA.App.Data.Deductions
{
    public class FinancialYearOdometerReadingDatabase : BaseDatabaseAccessor<FinancialYearOdometerReadingModel, Guid>, IFinancialYearOdometerReadingDatabase
    {
        /// <summary>
        /// Passes SQLiteDatabaseType.UserDataDatabase to the base accessor; the second constructor
        /// takes a connection and a database type from the caller.
        /// </summary>
        public FinancialYearOdometerReadingDatabase() : base(SQLiteDatabaseType.UserDataDatabase)
        {
        }

        public FinancialYearOdometerReadingDatabase(SQLite.SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType)
        {
        }

        public IEnumerable<FinancialYearOdometerReadingModel> GetFinancialYearOdometerReading(
            int financialYear, Guid vehicleId)
        {
            var sqlStatement = string.Format(
                $" SELECT *" +
                $"{Environment.NewLine}                            FROM FinancialYearOdometerReadingModel" +
                $"{Environment.NewLine}                            WHERE FinancialYear = ?" +
                $"{Environment.NewLine}                            AND VehicleId = ?");

            // DeferredQuery runs the SQL only as the result is enumerated. Values bind to the ?
            // marks in order, so financialYear fills FinancialYear and vehicleId fills VehicleId.
            // A year with no row gives an empty sequence.
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<FinancialYearOdometerReadingModel>(sqlStatement, financialYear, vehicleId);
        }

        public int DeleteAllFinancialReadingForVehicle(Guid vehicleId)
        {
            var sqlStatement = string.Format(
                $"DELETE FROM FinancialYearOdometerReadingModel" +
                $"{Environment.NewLine}                         WHERE VehicleId = ?");

            // Removes the vehicle's rows for all years and returns the number of rows affected,
            // which is zero when none match.
            return DbAccessor.GetUserDatabaseConnection().Execute(sqlStatement, vehicleId);
        }

        public int DeleteFinancialYearOdometerReading(int financialYear, Guid vehicleId)
        {
            // The row is kept and only both readings are set to NULL, so a later lookup for that
            // year and vehicle still finds it.
            var sqlStatement = string.Format(
                $"UPDATE FinancialYearOdometerReadingModel" +
                $"{Environment.NewLine}                         SET StartOdometerReading = NULL, EndOdometerReading = NULL" +
                $"{Environment.NewLine}                         WHERE VehicleId = ?" +
                $"{Environment.NewLine}                         AND FinancialYear = ?");

            // Arguments follow placeholder order, with vehicleId before financialYear, which is
            // the reverse of the method's parameters.
            return DbAccessor.GetUserDatabaseConnection().Execute(sqlStatement, vehicleId, financialYear);
        }
        public IEnumerable<FinancialYearOdometerReadingModel> GetAll()
        {
            var sqlStatement = string.Format(
                $" SELECT *" +
                $"{Environment.NewLine}                            FROM FinancialYearOdometerReadingModel");
            // No filter is applied, so enumerating this walks the whole table.
            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<FinancialYearOdometerReadingModel>(sqlStatement);
        }

        public IEnumerable<FinancialYearOdometerReadingModel> GetAllReadingsForVehicle(Guid vehicleId)
        {
            var sqlStatement = string.Format(
                $" SELECT *" +
                $"{Environment.NewLine}                            FROM FinancialYearOdometerReadingModel" +
                $"{Environment.NewLine}                            WHERE VehicleId = ?");

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<FinancialYearOdometerReadingModel>(sqlStatement, vehicleId);
        }
    }
}
