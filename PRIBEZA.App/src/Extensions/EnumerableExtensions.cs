using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Sequence helpers.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns the items whose key has not been seen before, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
    #endregion
}
