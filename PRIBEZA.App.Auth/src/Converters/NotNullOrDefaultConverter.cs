using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Converters
{
    /// <summary>
    /// True when the value is set: not null, not an empty string and not its type's default.
    /// </summary>
    internal class NotNullOrDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => IsSet(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        internal static bool IsSet(object value)
        {
            if (value == null || value is string text && text.Length == 0)
            {
                return false;
            }

            var type = value.GetType();
            return !type.IsValueType || !value.Equals(Activator.CreateInstance(type));
        }
    }
}
