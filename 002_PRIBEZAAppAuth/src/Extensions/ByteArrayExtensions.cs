namespace PRIBEZA.App.Auth.Extensions
{
    using System;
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
    }
}
