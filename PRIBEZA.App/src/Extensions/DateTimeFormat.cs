using System;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Enum to contain the various datetime formats that the app will use depending on context
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// Each Format attribute holds the .NET date format string used for that context.
        /// </summary>
        [Attributes.Format("dd/MM/yyyy")]
        Date,
        [Attributes.Format("dd/MM/yyyy HH:mm:ss")]
        DateTime,
        /// <summary>
        /// Unlike Date, the day has no leading zero while the month keeps one.
        /// </summary>
        [Attributes.Format("d/MM/yyyy")]
        UITestDate,
        [Attributes.Format("dd MMMM yyyy")]
        FullMonthDisplay,
        [Attributes.Format("dd MMM yyyy")]
        ShortMonthDisplay,
        [Attributes.Format("yyyy-MM-dd")]
        ISODate
    }
}
