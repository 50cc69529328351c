using System;
using System.Reflection;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Reads names and attributes of types.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Returns the type's name without the generic arity, such as BaseViewModel for BaseViewModel`1.
        /// </summary>
        public static string GetName(this Type type)
        {
            var name = type.Name;
            var index = name.IndexOf('`');
            return index < 0 ? name : name.Substring(0, index);
        }

        /// <summary>
        /// Returns the class's attribute of type T, inherited ones included, or null when it has none.
        /// </summary>
        public static T GetClassAttributeOfType<T>(this Type type) where T : Attribute
        {
            return type.GetTypeInfo().GetCustomAttribute<T>(true);
        }
    }
    #endregion
}
