// Signs and reads the JSON web tokens (RS256) of the sign-in stand-in.
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// Holds the signing key the server makes at start, signs tokens with it and checks tokens
    /// against it or against a credential's key.
    /// </summary>
    public class Tokens
    {
        private readonly RSA _key = RSA.Create(2048);

        /// <summary>
        /// The key's id, sent in each token's kid header and in the key set.
        /// </summary>
        public string KeyId { get; } = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();

        /// <summary>
        /// The key set the identity provider publishes: the public half of the signing key.
        /// </summary>
        public object KeySet
        {
            get
            {
                var parameters = _key.ExportParameters(false);
                return new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = KeyId, n = Base64Url.EncodeToString(parameters.Modulus), e = Base64Url.EncodeToString(parameters.Exponent) } } };
            }
        }

        /// <summary>
        /// Signs a token holding these claims.
        /// </summary>
        public string Create(IDictionary<string, object> claims)
        {
            var header = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid = KeyId }));
            var payload = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(claims));
            var signature = _key.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            return $"{header}.{payload}.{Base64Url.EncodeToString(signature)}";
        }

        /// <summary>
        /// The claims of a token this server signed that has not expired, or null.
        /// </summary>
        public JsonElement? Validate(string token) => Read(token, _key);

        /// <summary>
        /// The claims of an RS256 token signed with the key that has not expired, or null.
        /// </summary>
        public static JsonElement? Read(string token, RSA key)
        {
            var parts = token?.Split('.');
            if (parts?.Length != 3)
            {
                return null;
            }

            try
            {
                var header = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[0])).RootElement;
                var signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
                if (header.GetProperty("alg").GetString() != "RS256" || !key.VerifyData(signed, Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                {
                    return null;
                }

                var claims = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1])).RootElement;
                var expired = claims.TryGetProperty("exp", out var expires) && expires.GetInt64() < DateTimeOffset.UtcNow.AddMinutes(-5).ToUnixTimeSeconds();

                return expired ? null : claims;
            }
            catch (Exception exception) when (exception is FormatException || exception is JsonException || exception is KeyNotFoundException || exception is InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// A string claim, or null.
        /// </summary>
        public static string Claim(JsonElement claims, string name)
            => claims.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }
}
