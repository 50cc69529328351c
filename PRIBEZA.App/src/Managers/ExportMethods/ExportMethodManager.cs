/*
 * Marks a financial year as uploaded. It gathers that year's complete expenses, completed trips
 * and closed logbooks, plus complete income when the year is valid for business records, into one
 * DeductionsUploadRecord. Each source record is referenced by its PK under a new Guid key. The
 * record is then passed to DeductionsUploadRecordManager. The result is that manager's answer, or
 * false if anything throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models.Deductions.Upload;

namespace PRIBEZA.App.Managers.ExportMethods
{
    public class ExportMethodManager
    {
        public async Task<bool> SetFinancialYearAsUploaded(int financialYear)
        {
            try
            {
                var expenses = GeneralExpenseManager.Instance.GetCompleteExpenses(financialYear);
                var trips = TripManager.Instance.GetCompletedTrips(financialYear);
                var logbooks = VehicleLogbookManager.Instance.GetClosedLogbooks(financialYear);

                // All four lists are created up front, so AddRange always has a target and
                // consumers see empty lists rather than null.
                var record = new DeductionsUploadRecord
                {
                    FinancialYear = financialYear,
                    Expenses = new List<DeductionsUploadExpenseRecord>(),
                    Trips = new List<DeductionsUploadTripRecord>(),
                    Logbooks = new List<DeductionsUploadLogbookRecord>(),
                    Incomes = new List<DeductionsUploadIncomeRecord>()
                };

                record.Expenses.AddRange(expenses.Select(x => new DeductionsUploadExpenseRecord { PK = Guid.NewGuid(), ExpenseId = x.PK }));
                record.Trips.AddRange(trips.Select(x => new DeductionsUploadTripRecord { PK = Guid.NewGuid(), TripId = x.PK }));
                record.Logbooks.AddRange(logbooks.Select(x => new DeductionsUploadLogbookRecord { PK = Guid.NewGuid(), LogbookId = x.PK }));

                // For years that fail this check, Incomes stays an empty list.
                if (DeductionYearsManager.ValidYearForBusinessRecords(financialYear))
                {
                    var income = GeneralIncomeManager.Instance.GetCompleteIncome(financialYear);

                    record.Incomes.AddRange(income.Select(x => new DeductionsUploadIncomeRecord { PK = Guid.NewGuid(), IncomeId = x.PK }));
                }

                return await DeductionsUploadRecordManager.Instance.RecordUploadForFinancialYear(record);
            }
            catch (Exception)
            {
                // Exceptions from gathering the records and from the upload call itself are both
                // reported as false, not propagated.
                return false;
            }
        }
    }
}
