using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// Marks one expense as sent in an upload (table DeductionsUploadExpenseRecord).
    /// </summary>
    public class DeductionsUploadExpenseRecord : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public Guid DeductionsUploadRecordId { get; set; }

        public Guid ExpenseId { get; set; }
    }
}
