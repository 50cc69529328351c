using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// Readings are keyed by Guid but looked up by financial year together with vehicle id.
    /// </summary>
    public interface IFinancialYearOdometerReadingDatabase : IBaseDatabaseAccessor<FinancialYearOdometerReadingModel, Guid>
    {
        /// <summary>
        /// Returns a sequence, so more than one reading per year and vehicle can be returned.
        /// </summary>
        IEnumerable<FinancialYearOdometerReadingModel> GetFinancialYearOdometerReading(int financialYear, Guid vehicleId);

        /// <summary>
        /// Deletes all readings for a specified vehicle id
        /// </summary>
        int DeleteAllFinancialReadingForVehicle(Guid vehicleId);

        /// <summary>
        /// Deletes an odometer reading for the specific financial year and vehicle id.
        /// </summary>
        int DeleteFinancialYearOdometerReading(int financialYear, Guid vehicleId);

        /// <summary>
        /// Returns all readings in the table.
        /// </summary>
        IEnumerable<FinancialYearOdometerReadingModel> GetAll();

        /// <summary>
        /// Returns all readings for a specified vehicle id
        /// </summary>
        IEnumerable<FinancialYearOdometerReadingModel> GetAllReadingsForVehicle(Guid vehicleId);
    }
}
