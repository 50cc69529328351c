using System;
using System.Globalization;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Rounds and formats amounts, distances and percentages.
    /// </summary>
    public static class DecimalExtensions
    {
        #region Methods
        /// <summary>
        /// Returns the amount as dollars and cents, such as $1,234.50 or -$5.00.
        /// </summary>
        public static string FormatCurrency(this decimal value)
        {
            return FormatDollars(value, "#,##0.00");
        }

        /// <summary>
        /// Returns the amount as dollars and cents; $0.00 when there is none.
        /// </summary>
        public static string FormatCurrency(this decimal? value)
        {
            return value.GetValueOrDefault().FormatCurrency();
        }

        /// <summary>
        /// Returns the amount of an upload list's row as dollars and cents; blank when there is none.
        /// </summary>
        public static string FormatUploadCellDisplayValueText(this decimal? value)
        {
            return value.HasValue ? value.Value.FormatCurrency() : string.Empty;
        }

        /// <summary>
        /// Returns the amount rounded to whole dollars, such as $1,235.
        /// </summary>
        public static string FormatCurrencyWholeDollar(this decimal value)
        {
            return FormatDollars(Math.Round(value, 0, MidpointRounding.AwayFromZero), "#,##0");
        }

        /// <summary>
        /// Returns the amount with its cents dropped, such as $1,234.
        /// </summary>
        public static string FormatCurrencyRemoveCent(this decimal value)
        {
            return FormatDollars(value.TruncateDecimal(0), "#,##0");
        }

        /// <summary>
        /// Returns the distance in kilometres, such as 12.34 km.
        /// </summary>
        public static string FormatDistance(this decimal value)
        {
            return $"{value.ToString("#,##0.##", CultureInfo.InvariantCulture)} km";
        }

        /// <summary>
        /// Returns the distance in kilometres; 0 km when there is none.
        /// </summary>
        public static string FormatDistance(this decimal? value)
        {
            return value.GetValueOrDefault().FormatDistance();
        }

        /// <summary>
        /// Returns the percentage with at most two decimals, the rest dropped, such as 12.34%.
        /// </summary>
        public static string FormatPercentageTruncateTwoDecimal(this decimal value)
        {
            return $"{value.TruncateDecimal(2).ToString("0.##", CultureInfo.InvariantCulture)}%";
        }

        /// <summary>
        /// Drops the digits after the given number of decimals.
        /// </summary>
        public static decimal TruncateDecimal(this decimal value, int decimals)
        {
            var factor = (decimal)Math.Pow(10, decimals);
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// Rounds to the given number of decimals, a midpoint away from zero.
        /// </summary>
        public static decimal RoundDecimal(this decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
        #endregion

        #region Private Methods
        private static string FormatDollars(decimal value, string format)
        {
            var text = Math.Abs(value).ToString(format, CultureInfo.InvariantCulture);
            return value < 0 ? $"-${text}" : $"${text}";
        }
        #endregion
    }
    #endregion
}
