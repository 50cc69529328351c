using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Converters
{
    /// <summary>
    /// Gives one value when the bound value is set (see NotNullOrDefaultConverter) and another when not.
    /// </summary>
    internal class NotNullOrDefaultToValueConverter : IValueConverter
    {
        private readonly object _notNullValue;
        private readonly object _nullValue;

        internal NotNullOrDefaultToValueConverter(object notNullValue, object nullValue)
        {
            _notNullValue = notNullValue;
            _nullValue = nullValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => NotNullOrDefaultConverter.IsSet(value) ? _notNullValue : _nullValue;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
