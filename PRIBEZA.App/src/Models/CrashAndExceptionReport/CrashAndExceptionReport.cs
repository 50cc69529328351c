using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.CrashAndExceptionReport
{
    /// <summary>
    /// A crash or exception report cached in the app database until it is sent.
    /// </summary>
    public class CrashAndExceptionReport : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
