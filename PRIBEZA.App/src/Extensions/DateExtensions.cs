using System;
using System.Globalization;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Financial years and display formats of dates.
    /// </summary>
    public static class DateExtensions
    {
        #region Constants
        /// <summary>
        /// A financial year starts on 1 July and is named by the year it ends in.
        /// </summary>
        public const int FinancialYearStartMonth = 7;
        #endregion

        #region Methods
        /// <summary>
        /// Returns the financial year of the date, named by the year it ends in: 30 June 2024 is in
        /// 2024, 1 July 2024 in 2025.
        /// </summary>
        public static int FinancialYear(this DateTime date)
        {
            return date.Month >= FinancialYearStartMonth ? date.Year + 1 : date.Year;
        }

        /// <summary>
        /// Returns the date as text in the given format; the default value when the date is unset (DateTime.MinValue).
        /// </summary>
        public static string ToFormattedDateTime(this DateTime date, DateTimeFormat format, string defaultValue = "")
        {
            if (date == DateTime.MinValue)
            {
                return defaultValue;
            }

            return date.ToString(format.GetAttributeOfType<FormatAttribute>().Format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the date as text in the given format; the default value when there is no date.
        /// </summary>
        public static string ToFormattedDateTime(this DateTime? date, DateTimeFormat format, string defaultValue = "")
        {
            return date.HasValue ? date.Value.ToFormattedDateTime(format, defaultValue) : defaultValue;
        }
        #endregion
    }
    #endregion
}
