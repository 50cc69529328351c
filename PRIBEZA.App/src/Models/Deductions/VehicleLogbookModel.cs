using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// A vehicle logbook row in the user database (table VehicleLogbookModel). A logbook with no
    /// LogbookFinishDate is open.
    /// </summary>
    public class VehicleLogbookModel : IRecordModel
    {
        /// <summary>
        /// How the logbook was started; stored as its number in LogbookRecordType.
        /// </summary>
        public enum LogbookType
        {
            WithPurchaseReading,
            WithFinancialYear,
            UsingPercentageOnly,
            WorkAndSelfEducation = UsingPercentageOnly
        }

        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public Guid? VehicleId { get; set; }

        /// <summary>
        /// The same value as VehicleId, under the name the view models use; not a column.
        /// </summary>
        [Ignore]
        public Guid? VehicleID
        {
            get => VehicleId;
            set => VehicleId = value;
        }

        public LogbookType LogbookRecordType { get; set; }

        public DateTime? LogbookStartDate { get; set; }

        public DateTime? LogbookFinishDate { get; set; }

        public decimal? StartOdometer { get; set; }

        public decimal? EndOdometer { get; set; }

        public bool WorkTripsFlag { get; set; }

        public decimal WorkUsePercentage { get; set; }

        public bool SelfEducationTripsFlag { get; set; }

        public decimal SelfEducationPercentage { get; set; }

        public bool BusinessTripsFlag { get; set; }

        public decimal BusinessPercentage { get; set; }

        public Guid? FinancialYearOdometerReadingId { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }
    }
}
