/*
 * Shows an enum by its GetDescription text and passes any other value, null included, through
 * unchanged; converting back is not supported.
 */
using PRIBEZA.App.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Shows an enum value by its description.
    /// </summary>
    public class EnumValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Boxed values of any enum type match Enum here.
            return value is Enum enumValue ? enumValue.GetDescription() : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
