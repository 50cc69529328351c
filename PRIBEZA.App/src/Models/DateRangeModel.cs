using System;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A period between two dates.
    /// </summary>
    public class DateRangeModel
    {
        /// <summary>
        /// Creates an empty range.
        /// </summary>
        public DateRangeModel()
        {
        }

        /// <summary>
        /// Creates the range from start to end.
        /// </summary>
        public DateRangeModel(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// The first date.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The last date.
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
