using PRIBEZA.App.Models.Deductions.Upload;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// Unlike the expense and income lookups, a trip id can match several rows, so SelectByTripId
    /// returns a list.
    /// </summary>
    public interface IDeductionsUploadTripRecordDatabase : IBaseDatabaseAccessor<DeductionsUploadTripRecord, Guid>
    {
        /// <summary>
        /// Gets all records for a <see cref="DeductionsUploadTripRecord.TripId"/>
        /// </summary>
        List<DeductionsUploadTripRecord> SelectByTripId(Guid tripId);

        /// <summary>
        /// Gets all records for a <see cref="DeductionsUploadRecord"/>
        /// </summary>
        List<DeductionsUploadTripRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId);
    }
}
