using System;
using System.Security.Cryptography;
using System.Text;

namespace PRIBEZA.App.Auth.Utilities
{
    internal static class StringUtilities
    {
        private const string UNRESERVED_CHARACTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~";
        private const string PASSWORD_CHARACTERS = UNRESERVED_CHARACTERS + "!@#$%^&*()+=[]{}<>?";

        /// <summary>
        /// A random string of URL-safe characters (as PKCE verifiers, nonces and states need).
        /// </summary>
        internal static string GenerateRandomString(int length) => Generate(length, UNRESERVED_CHARACTERS);

        /// <summary>
        /// A random password of letters, digits and symbols.
        /// </summary>
        internal static string GenerateRandomPassword(int length) => Generate(length, PASSWORD_CHARACTERS);

        /// <summary>
        /// A new GUID in the given format, for example "N" for 32 digits.
        /// </summary>
        internal static string GenerateGuid(string format) => Guid.NewGuid().ToString(format);

        private static string Generate(int length, string characters)
        {
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            var builder = new StringBuilder(length);
            foreach (var value in bytes)
            {
                builder.Append(characters[value % characters.Length]);
            }

            return builder.ToString();
        }
    }
}
