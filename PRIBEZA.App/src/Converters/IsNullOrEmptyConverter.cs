/*
 * Reports whether a bound value is empty: null, text and any enumerable are checked, and every
 * other value counts as not empty.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// True when the value is null, an empty text or an empty list.
    /// </summary>
    public class IsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return true;
                // Only zero length counts, so whitespace such as " " is not empty.
                case string text:
                    return text.Length == 0;
                case IEnumerable items:
                    // Asks only for the first element, so a long or lazy sequence is not walked in
                    // full.
                    return !items.GetEnumerator().MoveNext();
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
