/*
 * Thin extension wrappers over framework calls, so that checking, base64 decoding, byte encoding
 * and JSON parsing read as methods on a string.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System;
    using System.Text;
    using Newtonsoft.Json;

    internal static class StringExtensions
    {
        internal static bool IsNullOrWhiteSpace(this string value)
            => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// Accepts only standard base64. Text that is not valid base64 throws FormatException.
        /// </summary>
        internal static byte[] DecodeBase64(this string value)
            => Convert.FromBase64String(value);

        internal static byte[] ToBytes(this string value, Encoding encoding)
            => encoding.GetBytes(value);

        internal static T Deserialize<T>(this string value)
            => JsonConvert.DeserializeObject<T>(value);
    }
}
