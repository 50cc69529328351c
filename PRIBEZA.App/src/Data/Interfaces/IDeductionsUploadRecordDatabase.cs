using PRIBEZA.App.Models.Deductions.Upload;
using System;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// SelectByFinancialYear returns a single record, not a list, for the given year.
    /// </summary>
    public interface IDeductionsUploadRecordDatabase : IBaseDatabaseAccessor<DeductionsUploadRecord, Guid>
    {
        /// <summary>
        /// Gets a <see cref="DeductionsUploadRecord"/> record from the database for the supplied <paramref name="financialYear"/>
        /// </summary>
        DeductionsUploadRecord SelectByFinancialYear(int financialYear);
    }
}
