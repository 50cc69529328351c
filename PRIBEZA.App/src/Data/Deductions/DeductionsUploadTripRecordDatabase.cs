/*
 * Queries rows that tie trips to a deductions upload record in the user data database. One trip
 * can map to several rows, so both lookups return lists. Each query completes inside the base
 * class lock.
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
    public class DeductionsUploadTripRecordDatabase : BaseDatabaseAccessor<DeductionsUploadTripRecord, Guid>, IDeductionsUploadTripRecordDatabase
    {
        public DeductionsUploadTripRecordDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }
        public DeductionsUploadTripRecordDatabase(SQLiteConnection database, SQLiteDatabaseType databaseType) : base(database, databaseType) { }

        /// <summary>
        /// Returns every row for this trip rather than the first, because one trip may have more
        /// than one row. The result is empty when there are none.
        /// </summary>
        public List<DeductionsUploadTripRecord> SelectByTripId(Guid tripId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadTripRecord>().Where(x => x.TripId == tripId).ToList();
            }
        }
        
        /// <summary>
        /// Returns all trip rows of one upload record. ToList forces the query before the lock is
        /// released.
        /// </summary>
        public List<DeductionsUploadTripRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId)
        {
            lock (locker)
            {
                return DbAccessor.GetUserDatabaseConnection().Table<DeductionsUploadTripRecord>().Where(x => x.DeductionsUploadRecordId == deductionsUploadRecordId).ToList();
            }
        }
    }
}
