/*
 * Fetches rows that tie logbook entries to a deductions upload record in the user data database.
 * Writes come from the Guid-keyed base accessor, and the one query here runs under the base class
 * lock.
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
    public class DeductionsUploadLogbookRecordDatabase : BaseDatabaseAccessor<DeductionsUploadLogbookRecord, Guid>, IDeductionsUploadLogbookRecordDatabase
    {
        public DeductionsUploadLogbookRecordDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }
        public DeductionsUploadLogbookRecordDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }
        
        /// <summary>
        /// The Where filter on DeductionsUploadRecordId is evaluated by ToList inside the lock. It
        /// yields an empty list when no rows match.
        /// </summary>
        public List<DeductionsUploadLogbookRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadLogbookRecord>().Where(x => x.DeductionsUploadRecordId == deductionsUploadRecordId).ToList();
            }
        }
        
    }
}
