/*
 * Counts the items of a bound list for display, giving zero for anything that is not a list; it
 * converts one way only.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// The number of items in a list; zero for none.
    /// </summary>
    public class CountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cast<object> lets a non-generic list be counted; null gives 0, and text counts its
            // characters because a string is enumerable.
            return value is IEnumerable items ? items.Cast<object>().Count() : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
