/*
 * Stores crash and exception reports: read back the cached list, save one report, or delete one.
 * Unlike the table accessors here, it does not extend IBaseDatabaseAccessor.
 */
using System.Collections.Generic;
using PRIBEZA.App.Models.CrashAndExceptionReport;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface ICrashAndExceptionReportDatabase
    {
        List<CrashAndExceptionReport> GetCachedCrashAndExceptionReports();

        void SaveReport(CrashAndExceptionReport crashAndExceptionReport);

        void DeleteReport(CrashAndExceptionReport crashAndExceptionReport);
    }
}
