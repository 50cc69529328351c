/*
 * Maps between enum members and strings using attributes read by reflection. GetValue and
 * GetDescription read ValueAttribute and DescriptionAttribute from the member's field. The two
 * lookup methods accept either that attribute text or the member name. GetListOfEnumValues lists
 * descriptions and falls back to member names.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using PRIBEZA.App.Auth.Attributes;

    internal static class EnumExtensions
    {
        internal static Enum GetEnumFromValue<T>(string stringEnum)
            => GetEnumFromValue(typeof(T), stringEnum);

        /// <summary>
        /// Returns the first member, in Enum.GetValues order, whose Value attribute or name equals
        /// the input with case-sensitive ordinal comparison. Returns null when none matches.
        /// </summary>
        internal static Enum GetEnumFromValue(Type type, string stringEnum)
        {
            foreach (Enum item in Enum.GetValues(type))
            {
                if (item.GetValue() == stringEnum || stringEnum == $"{item}")
                {
                    return item;
                }
            }

            return null;
        }

        internal static Enum GetEnumFromString<T>(string stringEnum)
            => GetEnumFromString(typeof(T), stringEnum);

        /// <summary>
        /// Works like GetEnumFromValue, but compares against the Description attribute.
        /// </summary>
        internal static Enum GetEnumFromString(Type type, string stringEnum)
        {
            foreach (Enum item in Enum.GetValues(type))
            {
                if (item.GetDescription() == stringEnum || stringEnum == $"{item}")
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Skips the excluded members. For each remaining member it adds the description, or the
        /// name when there is no description.
        /// </summary>
        internal static List<string> GetListOfEnumValues(Type type, params Enum[] exclude)
        {
            List<string> result = new List<string>();

            foreach (Enum item in Enum.GetValues(type))
            {
                if (!exclude.Contains(item))
                {
                    if (item.GetDescription() != null)
                    {
                        result.Add(item.GetDescription());
                    }
                    else
                    {
                        result.Add(item.ToString());
                    }
                }
            }

            return result;
        }

        internal static string GetDescription(this Enum enumVal)
        {
            return enumVal.GetAttributeOfType<DescriptionAttribute>()?.DescriptionText;
        }

        internal static string GetValue(this Enum enumVal)
        {
            return enumVal.GetAttributeOfType<ValueAttribute>()?.Value;
        }

        /// <summary>
        /// Finds the member's field by its name and returns the first attribute of type T on it.
        /// Returns null when enumVal is null or the field has no such attribute.
        /// </summary>
        internal static T GetAttributeOfType<T>(this Enum enumVal)
            where T : Attribute
        {
            if (enumVal == null)
            {
                return null;
            }

            var attributes = enumVal.GetType().GetRuntimeField(enumVal.ToString()).GetCustomAttributes(typeof(T), false);

            return attributes != null && attributes.Count() > 0 ? (T)attributes.ElementAt(0) : null;
        }
    }
}
