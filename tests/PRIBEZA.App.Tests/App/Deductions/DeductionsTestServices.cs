using System;
using System.Collections.Generic;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Data.Reminders;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Tests.App.Data;
using TinyMessenger;

namespace PRIBEZA.App.Tests.App.Deductions
{
    /// <summary>
    /// The services the deductions managers resolve, as the app registers them, over a new empty
    /// user database and empty preferences. Disposing gives back the database and preferences that
    /// were registered before, so a running app goes on with its own.
    /// </summary>
    internal sealed class DeductionsTestServices : IDisposable
    {
        private readonly ISQLite _previousSQLite = ServiceContainer.Resolve<ISQLite>();
        private readonly IAppPreferencesService _previousPreferences = ServiceContainer.Resolve<IAppPreferencesService>();

        internal DeductionsTestServices()
        {
            if (ServiceContainer.Resolve<ITinyMessengerHub>() == null)
            {
                ServiceContainer.RegisterSingleton<ITinyMessengerHub>(new TinyMessengerHub());
            }

            ServiceContainer.RegisterSingleton<IAppPreferencesService>(new PreferencesFileDouble(new Dictionary<string, string>()));
            ServiceContainer.Register<IGeneralExpenseDatabase, GeneralExpenseDatabase>();
            ServiceContainer.Register<IGeneralIncomeDatabase, GeneralIncomeDatabase>();
            ServiceContainer.Register<IReminderDatabase, ReminderDatabase>();
            ServiceContainer.Register<IVehicleDatabase, VehicleDatabase>();
            ServiceContainer.Register<IVehicleLogbookDatabase, VehicleLogbookDatabase>();
            ServiceContainer.Register<IFinancialYearOdometerReadingDatabase, FinancialYearOdometerReadingDatabase>();
            ServiceContainer.Register<IDeductionsUploadRecordDatabase, DeductionsUploadRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadExpenseRecordDatabase, DeductionsUploadExpenseRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadLogbookRecordDatabase, DeductionsUploadLogbookRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadTripRecordDatabase, DeductionsUploadTripRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadIncomeRecordDatabase, DeductionsUploadIncomeRecordDatabase>();
            TestSQLite.Register();
        }

        /// <summary>
        /// Registers the services; dispose the result to give back the previous ones.
        /// </summary>
        internal static DeductionsTestServices Register() => new DeductionsTestServices();

        public void Dispose()
        {
            if (_previousSQLite != null)
            {
                ServiceContainer.RegisterSingleton(_previousSQLite);
                DbAccessor.ResetUserDatabaseConnection();
            }

            if (_previousPreferences != null)
            {
                ServiceContainer.RegisterSingleton(_previousPreferences);
            }
        }
    }
}
