using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// One vehicle's odometer readings at the start and end of one financial year (table
    /// FinancialYearOdometerReadingModel).
    /// </summary>
    public class FinancialYearOdometerReadingModel : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public int FinancialYear { get; set; }

        public Guid VehicleId { get; set; }

        public decimal? StartOdometerReading { get; set; }

        public decimal? EndOdometerReading { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }
    }
}
