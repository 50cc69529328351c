/*
 * Finds the deductions upload record for a financial year in the user data database. Storage and
 * the lock come from the Guid-keyed base accessor.
 */
using System;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions.Upload;
using SQLite;

namespace PRIBEZA.App.Data.Deductions
{
    public class DeductionsUploadRecordDatabase : BaseDatabaseAccessor<DeductionsUploadRecord, Guid>, IDeductionsUploadRecordDatabase
    {
        public DeductionsUploadRecordDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }
        public DeductionsUploadRecordDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }

        /// <summary>
        /// Returns the first row for this year, or null. If several rows share a year, only one of
        /// them is returned.
        /// </summary>
        public DeductionsUploadRecord SelectByFinancialYear(int financialYear)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadRecord>().FirstOrDefault(x => x.FinancialYear == financialYear);
            }
        }
    }
}
