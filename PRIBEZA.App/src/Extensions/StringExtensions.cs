using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Checks, converts and formats strings.
    /// </summary>
    public static class StringExtensions
    {
        #region Fields
        /// <summary>
        /// Letters, digits, spaces, line breaks and @ # $ % &amp; + - _ ( ) , ' : ; ? . !, the characters a
        /// free text field takes.
        /// </summary>
        private static readonly Regex _allowedCharactersRegex = new Regex(@"^[A-Za-z0-9 \r\n@#$%&+\-_(),':;?.!]*$");
        private static readonly Regex _alphaNumericRegex = new Regex("^[A-Za-z0-9]+$");
        #endregion

        #region Comparison
        /// <summary>
        /// Whether the strings are equal, ignoring case.
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the string starts with the other, ignoring case.
        /// </summary>
        public static bool StartsWithIgnoreCase(this string value, string other)
        {
            return value != null && other != null && value.StartsWith(other, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Checks
        /// <summary>
        /// Whether the string is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Whether the string holds only the characters a free text field takes; null or empty is allowed.
        /// </summary>
        public static bool IsOnlyAllowedCharacters(this string value)
        {
            return string.IsNullOrEmpty(value) || _allowedCharactersRegex.IsMatch(value);
        }

        /// <summary>
        /// Whether the string holds only letters and digits.
        /// </summary>
        public static bool IsAlphaNumeric(this string value)
        {
            return !string.IsNullOrEmpty(value) && _alphaNumericRegex.IsMatch(value);
        }

        /// <summary>
        /// Whether the string is a decimal number.
        /// </summary>
        public static bool IsStringDecimalNumber(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Whether the string is a whole number, or, when nullable is allowed, blank.
        /// </summary>
        public static bool IsStringNullableInteger(this string value, bool allowNullable = true)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return allowNullable;
            }

            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Whether the string is made of digits only (spaces removed first when asked), and, when
        /// lengths are given, has one of those lengths.
        /// </summary>
        public static bool IsStringWholeNumber(this string value, bool ignoreSpaces, params int[] lengths)
        {
            if (value == null)
            {
                return false;
            }

            var digits = ignoreSpaces ? value.Replace(" ", string.Empty) : value;
            return digits.Length > 0 && digits.All(char.IsDigit) && (lengths == null || lengths.Length == 0 || lengths.Contains(digits.Length));
        }

        /// <summary>
        /// Whether the string is a number less than or equal to the limit; blank passes when ignoreNullOrEmpty.
        /// </summary>
        public static bool IsLesserOrEqual(this string value, decimal limit, bool ignoreNullOrEmpty = true)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ignoreNullOrEmpty;
            }

            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number) && number <= limit;
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Reads the string as a date in the given format, or, with no format, in any invariant form
        /// (such as 2024-06-30 or 2024-06-30T10:00:00).
        /// </summary>
        public static DateTime ToDateTime(this string value, DateTimeFormat? format = null)
        {
            if (format.HasValue)
            {
                var pattern = format.Value.GetAttributeOfType<FormatAttribute>().Format;
                return DateTime.ParseExact(value, pattern, CultureInfo.InvariantCulture);
            }

            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the string as a decimal; 0 when it is not one.
        /// </summary>
        public static decimal StringToDecimal(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number) ? number : 0m;
        }

        /// <summary>
        /// Reads the string as a double; 0 when it is not one.
        /// </summary>
        public static double StringToDouble(this string value)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0d;
        }

        /// <summary>
        /// Reads the string as a whole number; null when it is not one.
        /// </summary>
        public static int? ToNullableInteger(this string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : (int?)null;
        }

        /// <summary>
        /// Returns the string, or an empty string when it is null.
        /// </summary>
        public static string NullableStringToString(this string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// Reads the JSON string as a T.
        /// </summary>
        public static T Deserialize<T>(this string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
        #endregion

        #region Formatting
        /// <summary>
        /// Fills the {0}, {1}… placeholders of the string with the values.
        /// </summary>
        public static string FormatWith(this string format, params object[] values)
        {
            return string.Format(format, values);
        }

        /// <summary>
        /// Replaces every match of the expression with the replacement.
        /// </summary>
        public static string Replace(this string value, Regex regex, string replacement)
        {
            return regex.Replace(value, replacement);
        }

        /// <summary>
        /// Removes the spaces and commas, so two addresses compare by their words alone.
        /// </summary>
        public static string RemoveSpacesAndCommas(this string value)
        {
            return value?.Replace(" ", string.Empty).Replace(",", string.Empty);
        }
        #endregion
    }
    #endregion
}
