using System;
using System.Linq;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the vehicles' start-of-financial-year odometer readings.
    /// </summary>
    public class FinancialYearOdometerReadingManager : DatabaseManager<IFinancialYearOdometerReadingDatabase>
    {
        static FinancialYearOdometerReadingManager _instance;

        private FinancialYearOdometerReadingManager()
        {
        }

        public static FinancialYearOdometerReadingManager Instance => _instance ??= new FinancialYearOdometerReadingManager();

        /// <summary>
        /// The vehicle's reading for the financial year; null when none is stored.
        /// </summary>
        public FinancialYearOdometerReadingModel GetFinancialYearOdometerReading(int financialYear, Guid vehicleId) =>
            Database.GetFinancialYearOdometerReading(financialYear, vehicleId).FirstOrDefault();

        /// <summary>
        /// Stamps the modified date and saves the reading (a new one gets its key written back).
        /// </summary>
        public Guid SaveFinancialYearOdometerReading(FinancialYearOdometerReadingModel reading)
        {
            var now = DateUtilities.DateTime.Now;
            if (reading.CreatedDate == default)
            {
                reading.CreatedDate = now;
            }

            reading.LastModified = now;
            return reading.PK = Database.InsertOrUpdate(reading);
        }

        public int DeleteAllFinancialReadingForVehicle(Guid vehicleId) => Database.DeleteAllFinancialReadingForVehicle(vehicleId);
    }
}
