using System;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// An entry of a reference list, such as a payment method, with the dates it is valid between.
    /// </summary>
    public class RefData
    {
        /// <summary>
        /// The code stored for the entry.
        /// </summary>
        public int ReferenceCode { get; set; }

        /// <summary>
        /// The label shown to the user.
        /// </summary>
        public string VisibleDescription { get; set; }

        /// <summary>
        /// The shorter label shown where space is tight.
        /// </summary>
        public string AlternateDescription { get; set; }

        /// <summary>
        /// The name sent to other systems.
        /// </summary>
        public string SystemsDescription { get; set; }

        /// <summary>
        /// The first date the entry is valid.
        /// </summary>
        public DateTime ValidFromDate { get; set; }

        /// <summary>
        /// The last date the entry is valid.
        /// </summary>
        public DateTime ValidToDate { get; set; }
    }
}
