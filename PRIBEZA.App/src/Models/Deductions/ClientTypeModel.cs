using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// One client type of the user (table ClientTypeModel); the key is the ClientType number, so
    /// rows 1 to 3 are employee, sole trader and general.
    /// </summary>
    public class ClientTypeModel : IBaseDatabaseTable<int>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public int PK { get; set; }

        /// <summary>
        /// The user's name for this type; for the sole trader it is the business name.
        /// </summary>
        public string Name { get; set; }

        public bool IsActive { get; set; }

        public bool HasBeenPrompted { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }
    }
}
