/*
 * Extension helpers that turn a byte array into standard Base64 text, URL-safe Base64 text, or its
 * SHA-256 digest.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System;
    using System.Security.Cryptography;
    using Microsoft.IdentityModel.Tokens;

    internal static class ByteArrayExtensions
    {
        internal static string EncodeBase64(this byte[] value)
            => Convert.ToBase64String(value);

        /// <summary>
        /// Uses the URL-safe alphabet and has no trailing padding.
        /// </summary>
        internal static string EncodeBase64Url(this byte[] value)
            => Base64UrlEncoder.Encode(value);

        /// <summary>
        /// Gives the 32-byte SHA-256 digest of the whole array.
        /// </summary>
        internal static byte[] ComputeSHA256Hash(this byte[] value)
        {
            // A new hasher is created and disposed on each call.
            using (var sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(value);
            }
        }
    }
}
