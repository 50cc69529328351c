/*
 * Signs a user in against an OpenID provider, validates the returned ID token, and then checks and
 * raises IP levels through a security attributes service. Both public GetToken overloads build
 * form fields and hand them to the private GetToken. That method posts the fields, checks the
 * response, reads the ID token's key id, gets the matching JSON Web Key from GetJsonWebKey, and
 * validates the token with it. GetJsonWebKey shares state between a cache file and
 * Settings.JsonWebKeysHash, which are written together and cleared together by DeleteJsonWebKeys.
 * SetIpLevels takes a TokenResponse that GetToken has produced, since it reads both its ID token
 * and its access token.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.Utilities;

using Microsoft.IdentityModel.Tokens;

using Org.BouncyCastle.Math;

using static PRIBEZA.App.Auth.Utilities.ServiceUtilities;

using JsonWebKey = PRIBEZA.App.Auth.Models.JsonWebKey;
using JsonWebKeySet = PRIBEZA.App.Auth.Models.JsonWebKeySet;

namespace PRIBEZA.App.Auth.Managers
{
    /// <summary>
    /// All members are static and the class holds no fields. The only state kept between calls is
    /// the key set cache file and the hash stored in Settings.
    /// </summary>
    internal class AuthenticationManager
    {
        /// <summary>
        /// The path is rebuilt from FileSystem.CacheDirectory on each access. GetJsonWebKey reads
        /// and writes it, and DeleteJsonWebKeys removes it.
        /// </summary>
        private static string CachedJsonWebKeysFilePath => Path.Combine(FileSystem.CacheDirectory, "Auth", "jwks.json");

        /// <summary>
        /// Gets the credential identifier used by the authorization endpoint to identity the user.
        /// </summary>
        /// <param name="serialNumber">The certificate serial number.</param>
        /// <returns>The credential identifier.</returns>
        internal static string GetCredentialId(string serialNumber)
        {
            // Null, empty or whitespace input yields null rather than throwing. The GetToken
            // callers pass the result on as an issuer, subject or audience without checking it.
            if (string.IsNullOrWhiteSpace(serialNumber))
            {
                return null;
            }

            // Convert serial number from base16 to decimal base10
            serialNumber = new BigInteger(serialNumber, 16).ToString();

            // The serial number is parsed as hexadecimal and written in decimal after a fixed
            // prefix. For example, serial "0A1F" becomes 2591, since 10·256 + 1·16 + 15 = 2591.
            // Leading zeros therefore do not appear in the identifier.
            return "https://credentials.example/" + serialNumber;
        }

        /// <summary>
        /// Creates an authentication context used for inflight requests.
        /// </summary>
        /// <param name="userIdentity">The user identity token.</param>
        /// <returns>An authentication context.</returns>
        internal static AuthenticationContext CreateContext(string userIdentity)
        {
            // The 128-character verifier is kept in the context and its S256 challenge is derived
            // from it: SHA-256 over its ASCII bytes, then base64url-encoded. The same context must
            // be kept until the authorization code is exchanged, because the code-exchange
            // GetToken sends this verifier back.
            string codeVerifier = StringUtilities.GenerateRandomString(128);
            // Nonce and State are fresh random values on each call, so every context is unique.
            // Unlike the form scopes sent to the token endpoint, this Scope is already
            // percent-encoded with %20.
            return new AuthenticationContext
            {
                ClientId = "https://mobileclient.example",
                CodeChallenge = codeVerifier.ToBytes(Encoding.ASCII).ComputeSHA256Hash().EncodeBase64Url(),
                CodeChallengeMethod = "S256",
                CodeVerifier = codeVerifier,
                ForceAuthentication = true,
                IdToken = userIdentity,
                Nonce = StringUtilities.GenerateRandomString(128),
                RedirectUri = Values.RedirectUrl,
                ResponseMode = "query",
                ResponseType = "code",
                Scope = "openid%20client%20profile%20ato.identity.securityAttributes.loaRanking.r%20ato.identity.securityAttributes.u",
                State = StringUtilities.GenerateGuid("N")
            };
        }

        /// <summary>
        /// Gets the token response from the token endpoint.
        /// </summary>
        /// <param name="userIdentity">The user identity token.</param>
        /// <param name="userCredential">The user certificate.</param>
        /// <param name="deviceCredential">The device certificate.</param>
        /// <returns>A token response.</returns>
        internal static async Task<TokenResponse> GetToken(string userIdentity, X509Certificate2 userCredential, X509Certificate2 deviceCredential)
        {
            // Build JWT token for the user
            JwtSecurityToken userIdentityToken = JWTUtilities.ReadToken(userIdentity);
            // The subject of the supplied identity token becomes the sub claim of the user
            // assertion.
            string userIdentitySubject = userIdentityToken.Subject;

            // The user assertion is issued under the identifier derived from the user
            // certificate's serial number, and it is signed with that certificate.
            string userId = GetCredentialId(userCredential.SerialNumber);
            string userToken = CreateToken(userIdentitySubject, userId, userCredential);

            // Build JWT token for the device
            string deviceId = GetCredentialId(deviceCredential.SerialNumber);
            // The device assertion uses the device identifier as both subject and issuer. The same
            // identifier is later the audience expected in the returned ID token.
            string deviceToken = CreateToken(deviceId, deviceId, deviceCredential);

            // Get token response from OpenID token endpoint
            List<KeyValuePair<string, string>> collection = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "urn:ietf:params:oauth:grant-type:jwt-bearer"),
                new KeyValuePair<string, string>("assertion", userToken),
                new KeyValuePair<string, string>("client_assertion_type", "urn:ietf:params:oauth:client-assertion-type:jwt-bearer"),
                new KeyValuePair<string, string>("client_assertion", deviceToken),
                new KeyValuePair<string, string>("scope", "openid profile pribeza.identity.securityAttributes.loaRanking.r pribeza.identity.securityAttributes.u")
            };
            // The user token travels as the grant assertion and the device token as the client
            // assertion. The returned ID token is validated against the identity provider issuer
            // and the device identifier as audience.
            return await GetToken("https://idp.example", deviceId, collection);
        }

        /// <summary>
        /// Gets the token response from the token endpoint.
        /// </summary>
        /// <param name="authorizationCode">The authorization code.</param>
        /// <param name="context">The authentication context.</param>
        /// <returns>A token response.</returns>
        internal static async Task<TokenResponse> GetToken(string authorizationCode, AuthenticationContext context)
        {
            // Get token response from OpenID token endpoint
            List<KeyValuePair<string, string>> collection = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "authorization_code"),
                new KeyValuePair<string, string>("code", authorizationCode),
                new KeyValuePair<string, string>("client_id", context.ClientId),
                new KeyValuePair<string, string>("code_verifier", context.CodeVerifier),
                new KeyValuePair<string, string>("redirect_uri", context.RedirectUri),
                new KeyValuePair<string, string>("scope", "openid client profile pribeza.identity.securityAttributes.loaRanking.r pribeza.identity.securityAttributes.u")
            };

            // The client id followed by a colon is passed as the secret argument. The client id is
            // also the audience that the returned ID token must carry.
            return await GetToken("https://identity.example/authProvider", context.ClientId, collection, $"{context.ClientId}:");
        }

        /// <summary>
        /// Builds a signed assertion aimed at the token endpoint. It is valid from the current
        /// server time for one hour. The jti claim is a new GUID each time, so two calls never
        /// produce the same token. NotBefore and Expires each read UtcNow separately.
        /// </summary>
        private static string CreateToken(string subject, string issuer, X509Certificate2 certificate)
        {
            SecurityTokenDescriptor descriptor = new SecurityTokenDescriptor
            {
                Issuer = issuer,
                Audience = "https://idp.example/connect/token",
                NotBefore = DateTimeUtilities.ServerDateTime.UtcNow,
                Expires = DateTimeUtilities.ServerDateTime.UtcNow.AddHours(1),
                Claims = new Dictionary<string, object>
                {
                    { "jti", StringUtilities.GenerateGuid("N") },
                    { "sub", subject }
                }
            };

            return JWTUtilities.GenerateToken(descriptor, certificate);
        }

        /// <summary>
        /// Checks run in a fixed order and each failure throws. Transport, content and error
        /// responses raise OpenIdException, and a failed ID token check raises
        /// TokenValidationException. A response is returned only when its ID token validates
        /// against the given issuer, audience and key.
        /// </summary>
        private static async Task<TokenResponse> GetToken(string issuer, string audience, IEnumerable<KeyValuePair<string, string>> collection, string secret = null)
        {
            HttpResponseMessage response = await OpenId.GetToken(collection, secret);
            // A non-JSON response is rejected before any attempt to deserialize it.
            if (!response.IsContentTypeJson())
            {
                throw new OpenIdException(OpenIdEndpoint.Token, response);
            }

            TokenResponse tokenResponse = await response.DeserializeResponseContent<TokenResponse>();
            if (tokenResponse == null)
            {
                throw new OpenIdException(OpenIdEndpoint.Token, response);
            }
            if (!tokenResponse.IsValid)
            {
                // The provider's error is attached only in this case, where the body parsed but
                // reports itself invalid.
                throw new OpenIdException(OpenIdEndpoint.Token, response, tokenResponse.Error);
            }

            // The token is read without validation here, only to reach its header's key id.
            JwtSecurityToken jwtToken = JWTUtilities.ReadToken(tokenResponse.IdToken);
            if (jwtToken == null)
            {
                throw new TokenValidationException();
            }

            // The key id from the header selects the key. A null result, for example when the id
            // is absent from a freshly fetched set, is treated as a validation failure.
            JsonWebKey jsonWebKey = await GetJsonWebKey(jwtToken.Header.Kid);
            if (jsonWebKey == null)
            {
                throw new TokenValidationException();
            }

            // ValidateToken returning null is treated as a rejected token, separately from any
            // exception it may throw.
            ClaimsPrincipal claimsPrincipal = JWTUtilities.ValidateToken(tokenResponse.IdToken, issuer, audience, jsonWebKey);
            if (claimsPrincipal == null)
            {
                throw new TokenValidationException();
            }

            return tokenResponse;
        }

        /// <summary>
        /// The cached set is used first, and the network only when the cache is missing, altered,
        /// lacks the key or holds an expired key. Any exception on the cache path is logged and
        /// swallowed, so a corrupt file leads to a refetch instead of a failure.
        /// </summary>
        private static async Task<JsonWebKey> GetJsonWebKey(string identifier)
        {
            try
            {
                string jsonWebKeySetJson = await FileSystemUtilties.ReadFile(CachedJsonWebKeysFilePath);
                if (!jsonWebKeySetJson.IsNullOrWhiteSpace())
                {
                    // Hash JSON Web Keys.
                    string hash = jsonWebKeySetJson.ToBytes(Encoding.UTF8).ComputeSHA256Hash().EncodeBase64();
                    // The cache is trusted only while the SHA-256 hash of the file text matches
                    // the hash saved when the file was written. A file changed after writing
                    // therefore fails the check and is fetched again.
                    if (Settings.JsonWebKeysHash == hash)
                    {
                        // Retrieve public key from cache.
                        JsonWebKeySet jsonWebKeySet = jsonWebKeySetJson.Deserialize<JsonWebKeySet>();
                        JsonWebKey cachedJsonWebKeyModel = jsonWebKeySet.GetKey(identifier);
                        // A key id missing from the cached set, or an expired key, falls through
                        // to downloading the set again.
                        if (cachedJsonWebKeyModel != null && !cachedJsonWebKeyModel.IsExpired())
                        {
                            return cachedJsonWebKeyModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Ignored
                Logging.LogError(ex);
            }

            // Get JSON Web Key set.
            HttpResponseMessage response = await OpenId.GetJsonWebKeySet();
            if (!response.IsContentTypeJson())
            {
                throw new OpenIdException(OpenIdEndpoint.Keys, response);
            }

            string responseContent = await response.Content.ReadAsStringAsync();
            JsonWebKeySet keySet = responseContent.Deserialize<JsonWebKeySet>();
            // A set that is null or reports itself invalid is not cached, so the previous cache
            // file and hash stay untouched.
            if (keySet == null || !keySet.IsValid)
            {
                throw new OpenIdException(OpenIdEndpoint.Keys, response);
            }

            // Save JSON Web Keys
            await FileSystemUtilties.WriteFile(CachedJsonWebKeysFilePath, responseContent);

            // The hash is computed over the exact response text with UTF-8, the same way the read
            // path hashes the file. This keeps the check above matching while the file is
            // unchanged.
            Settings.JsonWebKeysHash = responseContent.ToBytes(Encoding.UTF8).ComputeSHA256Hash().EncodeBase64();
            // This can return null if the requested key id is not in the downloaded set.
            return keySet.GetKey(identifier);
        }

        internal static void DeleteJsonWebKeys()
        {
            // Delete JSON Web Key Set file.
            if (File.Exists(CachedJsonWebKeysFilePath))
            {
                // The hash is cleared only when a file existed. Without a file, any stored hash is
                // left as it is.
                File.Delete(CachedJsonWebKeysFilePath);
                Settings.JsonWebKeysHash = null;
            }
        }

        /// <summary>
        /// Returns true only when the ranking is NotSet or Higher and both level updates succeed.
        /// An Unknown ranking throws. Any other ranking returns false without updating anything.
        /// </summary>
        internal static async Task<bool> SetIpLevels(TokenResponse token)
        {
            // Check the identity and device IP levels with IP Level check service.
            JwtSecurityToken jwtToken = JWTUtilities.ReadToken(token.IdToken);
            string identityId = jwtToken.Subject;
            string clientId = jwtToken.GetClientId();
            string identityStrength = jwtToken.GetIdentityStrength();
            // The access token from the same response authorizes the security attributes calls.
            // The identity and client ids come from the ID token.
            LoaRanking securityAttributesLoaRanking = await GetLoaRanking(token.AccessToken, identityId, clientId);
            if (securityAttributesLoaRanking == LoaRanking.Unknown)
            {
                throw new OnlineAccessStrengthException();
            }

            if (securityAttributesLoaRanking == LoaRanking.NotSet || securityAttributesLoaRanking == LoaRanking.Higher)
            {
                try
                {
                    // Update identity and device IP level with requirements of service.
                    Task identityIpUpdate = SetIdentityIpLevel(token.AccessToken, identityId, identityStrength);
                    // Both updates start before either is awaited, so they run concurrently. If
                    // one fails, WhenAll throws after both finish, and the other may already have
                    // been applied.
                    Task deviceIpUpdate = SetClientIpLevel(token.AccessToken, clientId, identityStrength);
                    await Task.WhenAll(identityIpUpdate, deviceIpUpdate);

                    return true;
                }
                catch (Exception ex)
                {
                    // An update failure is logged and reported as false rather than thrown.
                    Logging.LogError(ex);
                }
            }

            return false;
        }

        private static async Task<LoaRanking> GetLoaRanking(string accessToken, string identityId, string clientId)
        {
            // Create POST request for Security Attributes endpoint to check if the IP levels requirements of service are met.
            LoaRankingRequest credentialRequestModel = new LoaRankingRequest
            {
                IdentityId = identityId,
                ClientId = clientId,
                RankingTypes = new List<LoaRankingType>
                {
                    LoaRankingType.Identity,
                    LoaRankingType.Client
                }
            };
            // The request asks for the Identity and Client ranking types only, which the filter
            // below then reads back.
            HttpResponseMessage response = await ServiceUtilities.SecurityAttributes.GetLoaRanking(accessToken, credentialRequestModel);
            if (!response.IsContentTypeJson())
            {
                // A non-JSON response is rejected before deserializing it.
                throw new SecurityAttributesException(SecurityAttributesEndpoint.Ranking, response);
            }

            SecurityAttributesResponse securityAttributesResponse = await response.DeserializeResponseContent<SecurityAttributesResponse>();
            if (securityAttributesResponse == null)
            {
                throw new SecurityAttributesException(SecurityAttributesEndpoint.Ranking, response);
            }
            if (!securityAttributesResponse.IsValid)
            {
                Message errorMessage = securityAttributesResponse?.ErrorMessage;
                // The service's own error message is attached only when the body parsed but
                // reports itself invalid.
                throw new SecurityAttributesException(SecurityAttributesEndpoint.Ranking, response, errorMessage);
            }

            // Only Identity and Client entries are considered, and the lowest value wins, so the
            // weaker of the two rankings decides. If neither entry is present, Min on the empty
            // sequence throws InvalidOperationException.
            return securityAttributesResponse.SecurityAttributes.Where(x => x.Name == LoaRankingType.Identity || x.Name == LoaRankingType.Client).Select(x => x.Value).Min();
        }

        /// <summary>
        /// Sets the identity IP level to the identity strength taken from the ID token. Only the
        /// status code is checked, and the response body is not read.
        /// </summary>
        private static async Task SetIdentityIpLevel(string accessToken, string identityId, string identityStrength)
        {
            // Create POST request for Security Attributes endpoint to set the new identity IP level.
            SecurityAttributesRequest requestModel = new SecurityAttributesRequest
            {
                SecurityAttributes = new Models.SecurityAttributes
                {
                    IpLevelAttributes = new List<IpLevelAttribute>
                    {
                        new IpLevelAttribute
                        {
                            Name = IpLevelType.Identity,
                            Value = identityStrength
                        }
                    }
                }
            };

            HttpResponseMessage response = await ServiceUtilities.SecurityAttributes.SetIdentityIpLevel(accessToken, identityId, requestModel);
            if (!response.IsSuccessStatusCode)
            {
                throw new SecurityAttributesException(SecurityAttributesEndpoint.IdentityIpLevel, response);
            }
        }

        /// <summary>
        /// Sets the client IP level to the same identity strength used for the identity level, so
        /// both end up equal. Only the status code is checked.
        /// </summary>
        private static async Task SetClientIpLevel(string accessToken, string clientId, string identityStrength)
        {
            // Create POST request for Security Attributes endpoint to set the new device IP level.
            SecurityAttributesRequest requestModel = new SecurityAttributesRequest
            {
                SecurityAttributes = new Models.SecurityAttributes
                {
                    IpLevelAttributes = new List<IpLevelAttribute>
                    {
                        new IpLevelAttribute
                        {
                            Name = IpLevelType.Client,
                            Value = identityStrength
                        }
                    }
                }
            };

            HttpResponseMessage response = await ServiceUtilities.SecurityAttributes.SetClientIpLevel(accessToken, clientId, requestModel);
            if (!response.IsSuccessStatusCode)
            {
                throw new SecurityAttributesException(SecurityAttributesEndpoint.ClientIpLevel, response);
            }
        }
    }
}
