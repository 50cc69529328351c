using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// Marks one logbook as sent in an upload (table DeductionsUploadLogbookRecord).
    /// </summary>
    public class DeductionsUploadLogbookRecord : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public Guid DeductionsUploadRecordId { get; set; }

        public Guid LogbookId { get; set; }
    }
}
