/*
 * Reads, signs and validates JSON Web Tokens; validation builds an RSA key from a JSON Web Key's
 * modulus and exponent. Reading and validating log any failure and return null, so callers get one
 * null for every kind of fault. Lifetime is judged by DateTimeUtilities.ServerDateTime, so a
 * device clock that is off does not reject fresh tokens.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.IdentityModel.Tokens;

namespace PRIBEZA.App.Auth.Utilities
{
    internal static class JWTUtilities
    {
        /// <summary>
        /// Reads a token without validating it; null when it can't be read.
        /// </summary>
        internal static JwtSecurityToken ReadToken(string token)
        {
            try
            {
                var handler = new JwtSecurityTokenHandler();

                // This only parses the compact form; a malformed string throws and lands in the
                // catch.
                return handler.ReadJwtToken(token);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);

                return null;
            }
        }

        /// <summary>
        /// Signs the described token (RS256) with the certificate's private key.
        /// </summary>
        internal static string GenerateToken(SecurityTokenDescriptor descriptor, X509Certificate2 certificate)
        {
            // This sets the credentials on the caller's descriptor itself, replacing any it held.
            descriptor.SigningCredentials = new X509SigningCredentials(certificate, SecurityAlgorithms.RsaSha256);

            return new JwtSecurityTokenHandler().CreateEncodedJwt(descriptor);
        }

        /// <summary>
        /// Validates the token's signature against the key, its issuer, audience and lifetime (by the
        /// server clock); null when it is not valid.
        /// </summary>
        internal static ClaimsPrincipal ValidateToken(string token, string issuer, string audience, Models.JsonWebKey key)
        {
            try
            {
                // The lifetime validator allows the parameters' ClockSkew, five minutes by
                // default, on either side: a token expiring at 10:00 server time still passes at
                // 10:04.
                var parameters = new TokenValidationParameters
                {
                    ValidIssuer = issuer,
                    ValidAudience = audience,
                    IssuerSigningKey = new RsaSecurityKey(new RSAParameters
                    {
                        Modulus = Base64UrlEncoder.DecodeBytes(key.Modulus),
                        Exponent = Base64UrlEncoder.DecodeBytes(key.Exponent)
                    })
                    {
                        KeyId = key.KeyId
                    },
                    LifetimeValidator = (notBefore, expires, securityToken, validationParameters) =>
                        (notBefore == null || notBefore.Value.ToUniversalTime() <= DateTimeUtilities.ServerDateTime.UtcNow.Add(validationParameters.ClockSkew))
                        && (expires == null || expires.Value.ToUniversalTime() >= DateTimeUtilities.ServerDateTime.UtcNow.Subtract(validationParameters.ClockSkew))
                };

                // Any failed check, whether signature, issuer, audience or lifetime, throws and
                // ends in the null below.
                return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out _);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);

                return null;
            }
        }
    }
}
