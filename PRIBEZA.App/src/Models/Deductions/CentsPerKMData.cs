using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// The cents per kilometre rate for car expenses, and the dates it applies between.
    /// </summary>
    public class CentsPerKMData
    {
        /// <summary>
        /// The rate, in dollars per kilometre.
        /// </summary>
        public decimal CentsPerKM { get; set; }

        public DateTime ValidFromDate { get; set; }

        public DateTime ValidToDate { get; set; }
    }
}
