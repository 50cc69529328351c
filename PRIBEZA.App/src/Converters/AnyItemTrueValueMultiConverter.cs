using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Chooses TrueValue when any of the bound values is true, else FalseValue. A text value bound
    /// to a property of another type, such as a colour or an image, is converted by that type's
    /// XAML converter.
    /// </summary>
    public class AnyItemTrueValueMultiConverter<T> : IMultiValueConverter
    {
        public T TrueValue { get; set; }

        public T FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = values != null && values.Any(value => value is bool boolValue && boolValue) ? TrueValue : FalseValue;

            if (result is string text && targetType != null && !targetType.IsAssignableFrom(typeof(string))
                && targetType.GetTypeInfo().GetCustomAttribute<TypeConverterAttribute>() is TypeConverterAttribute attribute)
            {
                var converter = (TypeConverter)Activator.CreateInstance(Type.GetType(attribute.ConverterTypeName));
                return converter.ConvertFromInvariantString(text);
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
