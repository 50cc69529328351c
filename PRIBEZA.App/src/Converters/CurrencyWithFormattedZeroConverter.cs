/*
 * Turns a bound number into en-AU currency text, or into the fixed zero text when the converter
 * was built with one; null gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Formats an amount as Australian dollars, for example "$1,234.50". A zero amount is shown as
    /// the zero text when one is given.
    /// </summary>
    public class CurrencyWithFormattedZeroConverter : IValueConverter
    {
        /// <summary>
        /// A fixed culture, so the output ignores both the device culture and the culture passed to
        /// Convert.
        /// </summary>
        private static readonly CultureInfo CurrencyCulture = new CultureInfo("en-AU");
        private readonly string _zeroText;

        public CurrencyWithFormattedZeroConverter()
        {
        }

        public CurrencyWithFormattedZeroConverter(string zeroText)
        {
            _zeroText = zeroText;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Numeric strings are parsed with invariant rules, so "1234.5" works while "1 234,5"
            // throws a FormatException.
            var amount = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);

            if (amount == 0 && _zeroText != null)
            {
                return _zeroText;
            }

            // C2 keeps two decimals: 1234.5 becomes "$1,234.50".
            return amount.ToString("C2", CurrencyCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
