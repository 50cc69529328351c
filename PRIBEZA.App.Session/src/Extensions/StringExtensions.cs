/*
 * Adds an ordinal, case-insensitive prefix check; a null value throws on the call.
 */
using System;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class StringExtensions
    {
        internal static bool StartsWithIgnoreCase(this string value, string text)
            => value.StartsWith(text, StringComparison.OrdinalIgnoreCase);
    }
}
