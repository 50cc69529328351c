using PRIBEZA.App.Models.Deductions.Upload;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// SelectByExpenseId returns a single record, while SelectByDeductionsUploadRecordId returns
    /// every row of one upload.
    /// </summary>
    public interface IDeductionsUploadExpenseRecordDatabase : IBaseDatabaseAccessor<DeductionsUploadExpenseRecord, Guid>
    {
        /// <summary>
        /// Gets a record by expenseId 
        /// </summary>
        DeductionsUploadExpenseRecord SelectByExpenseId(Guid expenseId);

        /// <summary>
        /// Gets all records for a <see cref="DeductionsUploadRecord"/>
        /// </summary>
        List<DeductionsUploadExpenseRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId);
    }
}
