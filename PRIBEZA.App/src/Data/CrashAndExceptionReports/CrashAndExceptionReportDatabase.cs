/*
 * Persists crash and exception reports in the app-data SQLite database, keyed by Guid. It relies
 * on the base accessor for insert-or-update and delete, and returns the stored reports newest
 * first.
 */
using System;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.CrashAndExceptionReport;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Data.CrashAndExceptionReports
{
    public class CrashAndExceptionReportDatabase : BaseDatabaseAccessor<CrashAndExceptionReport, Guid>, ICrashAndExceptionReportDatabase
    {
        public CrashAndExceptionReportDatabase() : base(SQLiteDatabaseType.AppDataDatabase)
        {
        }

        public void DeleteReport(CrashAndExceptionReport crashAndExceptionReport)
        {
            DeleteSingleRow(crashAndExceptionReport.PK);
        }

        public List<CrashAndExceptionReport> GetCachedCrashAndExceptionReports()
        {
            lock (locker)
            {
                // Reads and sorts while holding the base locker, so the caller gets a snapshot
                // list ordered by CreatedDate descending.
                return SelectAllRows().ToList().OrderByDescending(item => item.CreatedDate).ToList();
            }
        }

        public void SaveReport(CrashAndExceptionReport crashAndExceptionReport)
        {
            InsertOrUpdate(crashAndExceptionReport);
        }
    }
}
