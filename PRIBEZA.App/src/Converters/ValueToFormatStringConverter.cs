using System;
using System.Globalization;
using PRIBEZA.App.Extensions;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Formats a number for display in the given format.
    /// </summary>
    public class ValueToFormatStringConverter : IValueConverter
    {
        /// <summary>
        /// The display formats.
        /// </summary>
        public enum FormatType
        {
            /// <summary>
            /// Kilometres as FormatDistance shows them, for example "1,234.56 km".
            /// </summary>
            Distance
        }

        private readonly FormatType _formatType;

        public ValueToFormatStringConverter(FormatType formatType)
        {
            _formatType = formatType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var number = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);

            switch (_formatType)
            {
                case FormatType.Distance:
                default:
                    return number.FormatDistance();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
