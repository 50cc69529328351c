using System.Collections.Generic;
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
    /// user database and empty preferences.
    /// </summary>
    internal static class DeductionsTestServices
    {
        internal static void Register()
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
    }
}
