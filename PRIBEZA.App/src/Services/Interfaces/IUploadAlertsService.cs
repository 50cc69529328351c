/*
 * Builds a GST registration amounts alert Message from a financial year, a whole-year flag and the
 * registration periods.
 */
using System.Collections.Generic;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IUploadAlertsService
    {
        Message GetFinancialYearGstRegistrationAmountsAlert(int financialYear, bool registeredWholeFinancialYear, IEnumerable<DateRangeModel> gstRegistrationPeriods);
    }
}
