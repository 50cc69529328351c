using System;
using System.Linq.Expressions;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Names of members read from expressions, and default-value checks.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The name of the member the expression reads, for example "ViewModel" for
        /// () => ViewModel; used to raise a change for that member.
        /// </summary>
        public static string GetName2<T>(this T value, Expression<Func<T>> expression)
        {
            return ((MemberExpression)expression.Body).Member.Name;
        }

        /// <summary>
        /// True when the value is null or its type's default, for example 0 or an empty Guid.
        /// </summary>
        public static bool IsNullOrDefault<T>(this T value)
        {
            return value == null || value.Equals(default(T));
        }
    }
}
