using System;
using System.Linq;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Utilities;
using TinyMessenger;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the vehicles' start-of-financial-year odometer readings.
    /// </summary>
    public class FinancialYearOdometerReadingManager
    {
        static FinancialYearOdometerReadingManager _instance;
        static IFinancialYearOdometerReadingDatabase _database;
        TinyMessageSubscriptionToken _messageToken;

        /// <summary>
        /// The database is resolved again whenever UpdateDatabaseRepositoriesMessage arrives.
        /// </summary>
        private FinancialYearOdometerReadingManager()
        {
            _database = Services.ServiceContainer.Resolve<IFinancialYearOdometerReadingDatabase>();
            _messageToken = Messenger.Subscribe<UpdateDatabaseRepositoriesMessage>((message) =>
                _database = Services.ServiceContainer.Resolve<IFinancialYearOdometerReadingDatabase>());
        }

        public static FinancialYearOdometerReadingManager Instance => _instance ??= new FinancialYearOdometerReadingManager();

        /// <summary>
        /// The vehicle's reading for the financial year; null when none is stored.
        /// </summary>
        public FinancialYearOdometerReadingModel GetFinancialYearOdometerReading(int financialYear, Guid vehicleId) =>
            _database.GetFinancialYearOdometerReading(financialYear, vehicleId).FirstOrDefault();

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
            return reading.PK = _database.InsertOrUpdate(reading);
        }

        public int DeleteAllFinancialReadingForVehicle(Guid vehicleId) => _database.DeleteAllFinancialReadingForVehicle(vehicleId);
    }
}
