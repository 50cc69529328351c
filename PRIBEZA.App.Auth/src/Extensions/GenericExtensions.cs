/*
 * True for null or for the type's default value, for example 0 for int.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    internal static class GenericExtensions
    {
        internal static bool IsNullOrDefault<T>(this T value)
            => value is null || value.Equals(default(T));
    }
}
