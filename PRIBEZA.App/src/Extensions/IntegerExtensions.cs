using System;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Dates and texts of financial years, each named by the year it ends in.
    /// </summary>
    public static class IntegerExtensions
    {
        #region Methods
        /// <summary>
        /// Returns the first moment of the financial year: 1 July of the year before.
        /// </summary>
        public static DateTime GetStartOfFinancialYearDateTime(this int financialYear)
        {
            return new DateTime(financialYear - 1, DateExtensions.FinancialYearStartMonth, 1);
        }

        /// <summary>
        /// Returns the last moment of the financial year: the end of 30 June of the year.
        /// </summary>
        public static DateTime GetEndOfFinancialYearDateTime(this int financialYear)
        {
            return new DateTime(financialYear, DateExtensions.FinancialYearStartMonth, 1).AddTicks(-1);
        }

        /// <summary>
        /// Returns the financial year as text: Long "2023-2024", Short "2023-24", with "FY " before
        /// it when asked, and its dates after it, "(1 July 2023 - 30 June 2024)", when asked.
        /// </summary>
        public static string ToFinancialYearText(this int financialYear, FinancialYearFormat length = FinancialYearFormat.Long, bool includePrefix = false, bool includeRange = false)
        {
            var endYear = length == FinancialYearFormat.Short ? (financialYear % 100).ToString("00") : financialYear.ToString();
            var text = $"{(includePrefix ? "FY " : string.Empty)}{financialYear - 1}-{endYear}";

            if (includeRange)
            {
                text += $" (1 July {financialYear - 1} - 30 June {financialYear})";
            }

            return text;
        }
        #endregion
    }
    #endregion
}
