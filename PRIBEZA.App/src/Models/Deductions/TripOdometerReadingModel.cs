using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// An odometer reading pair read by the trip odometer queries (columns StartReading,
    /// EndReading, TripDate).
    /// </summary>
    public class TripOdometerReadingModel
    {
        /// <summary>
        /// The kind of field a reading is checked for.
        /// </summary>
        public enum FieldType
        {
            FinancialYearField,
            TripField
        }

        public decimal? StartReading { get; set; }

        public decimal? EndReading { get; set; }

        public DateTime TripDate { get; set; }
    }
}
