using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// True when the list or text has at least one item, for example to show a section only when
    /// it has rows.
    /// </summary>
    public class NotEmptyConverter : IValueConverter
    {
        private readonly IsNullOrEmptyConverter _isNullOrEmptyConverter = new IsNullOrEmptyConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)_isNullOrEmptyConverter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
