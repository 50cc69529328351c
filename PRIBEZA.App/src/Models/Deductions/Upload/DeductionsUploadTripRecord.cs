using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// Marks one trip as sent in an upload (table DeductionsUploadTripRecord).
    /// </summary>
    public class DeductionsUploadTripRecord : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public Guid DeductionsUploadRecordId { get; set; }

        public Guid TripId { get; set; }

        /// <summary>
        /// The trip was incomplete when it was uploaded.
        /// </summary>
        public bool WasIncompleteAtUpload { get; set; }
    }
}
