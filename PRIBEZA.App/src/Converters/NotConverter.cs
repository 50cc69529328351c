/*
 * Inverts a bool; null, a non-bool or false all become true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Negates a bool, both ways.
    /// </summary>
    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negation is its own inverse, so writing back applies the same rule.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
