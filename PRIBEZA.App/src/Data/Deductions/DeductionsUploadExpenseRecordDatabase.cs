/*
 * Looks up rows that link expenses to a deductions upload record in the user data database, keyed
 * by Guid. Generic create, read, update and delete come from BaseDatabaseAccessor. Each query runs
 * inside the base class lock and is materialised before the lock is released.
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
    public class DeductionsUploadExpenseRecordDatabase : BaseDatabaseAccessor<DeductionsUploadExpenseRecord, Guid>, IDeductionsUploadExpenseRecordDatabase
    {
        public DeductionsUploadExpenseRecordDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }
        public DeductionsUploadExpenseRecordDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }

        /// <summary>
        /// Returns the first row for this expense, or null when there is none.
        /// </summary>
        public DeductionsUploadExpenseRecord SelectByExpenseId(Guid expenseId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadExpenseRecord>().FirstOrDefault(x => x.ExpenseId == expenseId);
            }
        }
        
        /// <summary>
        /// Returns every row belonging to one upload record. ToList runs the query while the lock
        /// is still held. The result is an empty list, not null, when nothing matches.
        /// </summary>
        public List<DeductionsUploadExpenseRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadExpenseRecord>().Where(x => x.DeductionsUploadRecordId == deductionsUploadRecordId).ToList();
            }
        }
    }
}
