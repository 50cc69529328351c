using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// Marks one income as sent in an upload (table DeductionsUploadIncomeRecord).
    /// </summary>
    public class DeductionsUploadIncomeRecord : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public Guid DeductionsUploadRecordId { get; set; }

        public Guid IncomeId { get; set; }
    }
}
