/*
 * Looks up rows that link income entries to a deductions upload record in the user data database,
 * keyed by Guid. Both queries go through DbAccessor's user database connection, and each one runs
 * and completes inside the base class lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions.Upload;
using SQLite;

namespace PRIBEZA.App.Data.Deductions
{
    public class DeductionsUploadIncomeRecordDatabase : BaseDatabaseAccessor<DeductionsUploadIncomeRecord, Guid>, IDeductionsUploadIncomeRecordDatabase
    {
        public DeductionsUploadIncomeRecordDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }
        public DeductionsUploadIncomeRecordDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }

        /// <summary>
        /// Gives the first row whose IncomeId matches, or null if no row matches.
        /// </summary>
        public DeductionsUploadIncomeRecord SelectByIncomeId(Guid incomeId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadIncomeRecord>().FirstOrDefault(x => x.IncomeId == incomeId);
            }
        }
        
        /// <summary>
        /// Collects all rows for one upload record into a list while locked. The list is empty,
        /// never null, when the record has no income rows.
        /// </summary>
        public List<DeductionsUploadIncomeRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadIncomeRecord>().Where(x => x.DeductionsUploadRecordId == deductionsUploadRecordId).ToList();
            }
        }
    }
}
