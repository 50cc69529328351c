using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Chooses TrueValue or FalseValue by a bool, for example a colour or a hint text.
    /// </summary>
    public class BoolToValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }

        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolValue && boolValue ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
