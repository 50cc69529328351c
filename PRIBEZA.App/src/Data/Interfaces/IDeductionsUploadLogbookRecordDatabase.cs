using PRIBEZA.App.Models.Deductions.Upload;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// Rows are looked up only through their parent upload record.
    /// </summary>
    public interface IDeductionsUploadLogbookRecordDatabase : IBaseDatabaseAccessor<DeductionsUploadLogbookRecord, Guid>
    {
        /// <summary>
        /// Gets all records for a <see cref="DeductionsUploadRecord"/>
        /// </summary>
        List<DeductionsUploadLogbookRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId);
    }
}
