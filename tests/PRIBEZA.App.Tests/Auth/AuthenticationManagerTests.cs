/*
 * Drives AuthenticationManager through the PKCE authorize context and both token exchanges, the
 * code flow and quick login, against a RecordingHandler whose answers Serve sets per test. Each
 * test owns a new 2048-bit RSA key. CreateIdToken signs ID tokens with it under key id k1, and
 * KeySet publishes its public half as a JSON Web Key Set, so a token validates only when the
 * served or cached set holds that key. Tests then read the recorded requests and the cache folder
 * to check what was sent and stored.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using PRIBEZA.App.Auth.Exceptions;
using AuthenticationManager = PRIBEZA.App.Auth.Managers.AuthenticationManager;
using PRIBEZA.App.Auth.ServiceClient.Implementations;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using PRIBEZA.App.Auth.Services;
using Xunit;

namespace PRIBEZA.App.Tests.Auth
{
    public class AuthenticationManagerTests : IDisposable
    {
        /// <summary>
        /// The issuer the code flow accepts; a token with any other issuer is expected to fail
        /// validation.
        /// </summary>
        private const string CodeFlowIssuer = "https://identity.example/authProvider";

        private readonly AuthTestServices _services = new AuthTestServices();
        private readonly RSA _signingKey = RSA.Create(2048);

        public AuthenticationManagerTests()
        {
            // Runs after the field initializer has registered the doubles. This is the real OpenID
            // client, so the tests exercise how it builds requests, and its traffic is what the
            // handler records.
            ServiceContainer.RegisterSingleton<IOpenIdServiceClient>(new OpenIdServiceClient());
        }

        public void Dispose()
        {
            _signingKey.Dispose();
            _services.Dispose();
        }

        [Fact]
        public void CreateContext_BuildsThePkceChallengeFromItsVerifierAndRendersTheAuthorizeQuery()
        {
            var context = AuthenticationManager.CreateContext("stored.id.token");

            // PKCE allows verifiers of 43 to 128 characters from the unreserved set; this pins the
            // length at the upper bound and checks the character class.
            Assert.Equal(128, context.CodeVerifier.Length);
            Assert.Matches("^[A-Za-z0-9\\-._~]+$", context.CodeVerifier);
            // The challenge is the base64url SHA-256 of the verifier (S256).
            Assert.Equal(Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(context.CodeVerifier))), context.CodeChallenge);

            // Splitting on the first '=' only keeps values that contain '=' intact. ToDictionary
            // throws on a repeated key, so each parameter must appear exactly once.
            var query = context.ToString().Split('&').Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => Uri.UnescapeDataString(x[1]));
            Assert.Equal("https://mobileclient.example", query["client_id"]);
            Assert.Equal("code", query["response_type"]);
            Assert.Equal(PRIBEZA.App.Auth.Common.Values.RedirectUrl, query["redirect_uri"]);
            Assert.Equal(context.CodeChallenge, query["code_challenge"]);
            Assert.Equal("S256", query["code_challenge_method"]);
            Assert.Equal(context.State, query["state"]);
            Assert.Equal(context.Nonce, query["nonce"]);
            Assert.Equal("login", query["prompt"]);
            Assert.Equal("stored.id.token", query["id_token_hint"]);
            Assert.StartsWith("openid client profile", query["scope"]);
            // The verifier stays secret until the token request; only its challenge goes into the
            // browser URL.
            Assert.False(query.ContainsKey("code_verifier"));
        }

        [Fact]
        public async Task GetToken_ValidIdToken_IsReturnedAndItsKeySetCached()
        {
            var context = AuthenticationManager.CreateContext(null);
            // Passing no certificate makes the key entry carry x5c as null, so it has no validity
            // period to expire.
            var keySet = KeySet(_signingKey, null);
            Serve(CreateIdToken(CodeFlowIssuer, context.ClientId), keySet);

            var token = await AuthenticationManager.GetToken("the-code", context);

            Assert.Equal("access", token.AccessToken);
            // Single fails if the token endpoint was called zero times or more than once.
            var tokenRequest = _services.Handler.Requests.Single(x => x.Request.RequestUri.AbsolutePath == "/core2/connect/token");
            Assert.Contains("grant_type=authorization_code", tokenRequest.Body);
            Assert.Contains("code=the-code", tokenRequest.Body);
            Assert.Contains("code_verifier=" + context.CodeVerifier, tokenRequest.Body);
            // Client credentials travel in a Basic Authorization header rather than in the form
            // body.
            Assert.Equal("Basic", tokenRequest.Request.Headers.Authorization.Scheme);
            // The cached file must equal the downloaded text exactly and be stored at
            // Auth/jwks.json under the cache folder.
            Assert.Equal(keySet, File.ReadAllText(Path.Combine(_services.CacheDirectory, "Auth", "jwks.json")));
        }

        [Fact]
        public async Task GetToken_WrongIssuer_ThrowsTokenValidationException()
        {
            var context = AuthenticationManager.CreateContext(null);
            Serve(CreateIdToken("https://other.example", context.ClientId), KeySet(_signingKey, null));

            await Assert.ThrowsAsync<TokenValidationException>(() => AuthenticationManager.GetToken("the-code", context));
        }

        [Fact]
        public async Task GetToken_CachedKeyExpired_DownloadsTheKeySetAgain()
        {
            var context = AuthenticationManager.CreateContext(null);

            // The cached set holds an old key under the same id, whose certificate has expired.
            using (var oldKey = RSA.Create(2048))
            {
                // The certificate is valid from ten days ago to one day ago, so it has already
                // expired while its key still sits under id k1.
                var expired = new CertificateRequest("CN=old", oldKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-10), DateTimeOffset.UtcNow.AddDays(-1));
                var cached = KeySet(oldKey, expired);
                Directory.CreateDirectory(Path.Combine(_services.CacheDirectory, "Auth"));
                File.WriteAllText(Path.Combine(_services.CacheDirectory, "Auth", "jwks.json"), cached);
                // The preference holds the base64 SHA-256 of the cached text's UTF-8 bytes. This
                // makes the cached file agree with its stored hash, so the fresh download asserted
                // below has to come from the expired certificate.
                _services.Preferences.SaveAppPreference("Auth.JsonWebKeysHash", Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(cached))));
            }

            // The served set holds the current signing key, which the new token can only be
            // checked against after a fresh download.
            Serve(CreateIdToken(CodeFlowIssuer, context.ClientId), KeySet(_signingKey, null));

            var token = await AuthenticationManager.GetToken("the-code", context);

            Assert.NotNull(token);
            Assert.Contains(_services.Handler.Requests, x => x.Request.RequestUri.AbsolutePath == "/core2/.well-known/openid-configuration/jwks");
        }

        [Fact]
        public async Task GetToken_QuickLogin_SendsAssertionsSignedByTheStoredCredentials()
        {
            using var userKey = RSA.Create(2048);
            using var deviceKey = RSA.Create(2048);
            using var userCredential = new CertificateRequest("CN=user", userKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            using var deviceCredential = new CertificateRequest("CN=device", deviceKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            var deviceId = AuthenticationManager.GetCredentialId(deviceCredential.SerialNumber);
            Serve(CreateIdToken("https://idp.example", deviceId), KeySet(_signingKey, null));

            // The inputs are a code-flow ID token and the two credentials; no authorization code
            // or context is involved.
            var token = await AuthenticationManager.GetToken(CreateIdToken(CodeFlowIssuer, "any"), userCredential, deviceCredential);

            Assert.Equal("access", token.AccessToken);
            var form = _services.Handler.Requests.Single(x => x.Request.RequestUri.AbsolutePath == "/core2/connect/token").Body
                .Split('&').Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => Uri.UnescapeDataString(x[1]));
            Assert.Equal("urn:ietf:params:oauth:grant-type:jwt-bearer", form["grant_type"]);
            // The issuer check is turned off because the two assertions have different issuers.
            // Both must name the token endpoint as audience and must verify against the given
            // certificate's public key.
            var parameters = new TokenValidationParameters { ValidAudience = "https://idp.example/connect/token", ValidateIssuer = false };
            parameters.IssuerSigningKey = new X509SecurityKey(userCredential);
            var assertion = new JwtSecurityTokenHandler().ValidateToken(form["assertion"], parameters, out _);
            // JwtSecurityTokenHandler maps the sub claim to ClaimTypes.NameIdentifier when it
            // validates, so this line checks the assertion's subject.
            Assert.Equal("user-1", assertion.FindFirst(ClaimTypes.NameIdentifier).Value);
            parameters.IssuerSigningKey = new X509SecurityKey(deviceCredential);
            new JwtSecurityTokenHandler().ValidateToken(form["client_assertion"], parameters, out var clientToken);
            // The client assertion's issuer is the device credential id, which ties it to the
            // device certificate that signed it.
            Assert.Equal(deviceId, clientToken.Issuer);
        }

        private void Serve(string idToken, string keySet)
        {
            // Any path other than the token and key-set endpoints gets a 404, so an unexpected
            // call shows up as a failed request.
            _services.Handler.Respond = request => request.RequestUri.AbsolutePath switch
            {
                "/core2/connect/token" => Json(JsonConvert.SerializeObject(new { id_token = idToken, access_token = "access" })),
                "/core2/.well-known/openid-configuration/jwks" => Json(keySet),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            };
        }

        private string CreateIdToken(string issuer, string audience)
        {
            var handler = new JwtSecurityTokenHandler();
            // Signed with RS256 under key id k1, the same id KeySet writes, so validation can find
            // the key by id. The expiry is one hour ahead, so lifetime checks pass.
            return handler.CreateEncodedJwt(new SecurityTokenDescriptor
            {
                Issuer = issuer,
                Audience = audience,
                Subject = new ClaimsIdentity(new[] { new Claim("sub", "user-1"), new Claim("acr", "urn:id.example:tdif:acr:ip2:cl2") }),
                Expires = DateTime.UtcNow.AddHours(1),
                SigningCredentials = new SigningCredentials(new RsaSecurityKey(_signingKey) { KeyId = "k1" }, SecurityAlgorithms.RsaSha256)
            });
        }

        private static string KeySet(RSA key, X509Certificate2 certificate)
        {
            // Passing false exports only the public modulus and exponent.
            var parameters = key.ExportParameters(false);
            // n and e are base64url-encoded. When a certificate is given, x5c holds its DER bytes
            // in standard base64, which lets a reader of the set see the certificate's validity
            // period.
            return JsonConvert.SerializeObject(new
            {
                keys = new[]
                {
                    new Dictionary<string, object>
                    {
                        { "kty", "RSA" },
                        { "use", "sig" },
                        { "kid", "k1" },
                        { "n", Base64UrlEncoder.Encode(parameters.Modulus) },
                        { "e", Base64UrlEncoder.Encode(parameters.Exponent) },
                        { "x5c", certificate == null ? null : new[] { Convert.ToBase64String(certificate.RawData) } }
                    }
                }
            });
        }

        /// <summary>
        /// Shared with CredentialManagerTests; builds a UTF-8 application/json response with status
        /// 200 unless another status is given.
        /// </summary>
        internal static HttpResponseMessage Json(string json, HttpStatusCode statusCode = HttpStatusCode.OK)
            => new HttpResponseMessage(statusCode) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
    }
}
