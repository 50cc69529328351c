using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Reads the attributes of enum members and converts between members and their texts.
    /// </summary>
    public static class EnumExtensions
    {
        #region Methods
        /// <summary>
        /// Returns the member's first attribute of type T, or null when it has none.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            if (enumVal == null)
            {
                return null;
            }

            return enumVal.GetType().GetRuntimeField(enumVal.ToString())?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Returns the member's Description text, or null when it has none.
        /// </summary>
        public static string GetDescription(this Enum enumVal)
        {
            return enumVal.GetAttributeOfType<DescriptionAttribute>()?.DescriptionText;
        }

        /// <summary>
        /// Returns the member's Link url, or null when it has none.
        /// </summary>
        public static string GetLink(this Enum enumVal)
        {
            return enumVal.GetAttributeOfType<LinkAttribute>()?.Url;
        }

        /// <summary>
        /// Returns the member's financial year, or null when it names none.
        /// </summary>
        public static Common.FinancialYear? GetFinancialYear(this Enum enumVal)
        {
            return enumVal.GetAttributeOfType<FinancialYearAttribute>()?.FinancialYear;
        }

        /// <summary>
        /// Returns the member's number.
        /// </summary>
        public static int ToInteger(this Enum enumVal)
        {
            return Convert.ToInt32(enumVal);
        }

        /// <summary>
        /// Returns every member of the enum, in declaration order.
        /// </summary>
        public static List<T> GetListOfEnumMembers<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        /// <summary>
        /// Returns the texts of the enum's members: each Description, or the member name when it has none.
        /// </summary>
        public static List<string> GetListOfEnumValues<T>() where T : Enum
        {
            return typeof(T).GetListOfEnumValues();
        }

        /// <summary>
        /// Returns the texts of the enum type's members: each Description, or the member name when it has none.
        /// </summary>
        public static List<string> GetListOfEnumValues(this Type type)
        {
            return Enum.GetValues(type).Cast<Enum>().Select(x => x.GetDescription() ?? x.ToString()).ToList();
        }

        /// <summary>
        /// Returns the member of T whose Description or name is the text; throws when none is.
        /// </summary>
        public static T GetEnumFromString<T>(this string stringEnum) where T : Enum
        {
            return (T)GetEnumFromString(typeof(T), stringEnum);
        }

        /// <summary>
        /// Returns the member of the enum type whose Description or name is the text, or null when none is.
        /// </summary>
        public static Enum GetEnumFromString(Type type, string stringEnum)
        {
            return Enum.GetValues(type).Cast<Enum>().FirstOrDefault(x => x.GetDescription() == stringEnum || x.ToString() == stringEnum);
        }
        #endregion
    }
    #endregion
}
