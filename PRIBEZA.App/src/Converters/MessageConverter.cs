using PRIBEZA.App.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Turns a message resource text into the message it describes, for an inline alert.
    /// </summary>
    public class MessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string resource ? resource.GetMessage() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
