using PRIBEZA.App.Models.Deductions.Upload;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// SelectByIncomeId returns a single record, while SelectByDeductionsUploadRecordId returns
    /// every row of one upload.
    /// </summary>
    public interface IDeductionsUploadIncomeRecordDatabase : IBaseDatabaseAccessor<DeductionsUploadIncomeRecord, Guid>
    {
        /// <summary>
        /// Gets a record by incomeId 
        /// </summary>
        DeductionsUploadIncomeRecord SelectByIncomeId(Guid expenseId);

        /// <summary>
        /// Gets all records for a <see cref="DeductionsUploadRecord"/>
        /// </summary>
        List<DeductionsUploadIncomeRecord> SelectByDeductionsUploadRecordId(Guid deductionsUploadRecordId);
    }
}
