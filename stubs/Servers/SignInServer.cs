// Stands in for the sign-in service on Auth's hosts (auth.pribeza.example, and the ping on
// www.pribeza.example) and for the session service on the app's authenticated host
// (secure.portal.example): the browser sign-in's authorize redirect, the token endpoint (code and
// jwt-bearer grants), the key set, the security attributes, the credential service, the ping and
// the session. One user signs in (Settings.UserSubject); there is no sign-in page.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// The sign-in and session stand-in. Codes, sessions and identity levels live in memory; the
    /// issued credentials are kept in the data folder, so quick login outlives a restart.
    /// </summary>
    public class SignInServer
    {
        #region Fields and Constructors
        private const string AuthHost = "auth.pribeza.example";
        private const string PingHost = "www.pribeza.example";
        private const string SessionHost = "secure.portal.example";
        private const string SessionCookie = "PribezaAuthenticationSessionId";
        private const string CodeIssuer = "https://identity.example/authProvider";
        private const string AssertionIssuer = "https://idp.example";
        private const string AssertionAudience = "https://idp.example/connect/token";
        private const string CredentialIdPrefix = "https://credentials.example/";

        private readonly Settings _settings;
        private readonly Tokens _tokens = new Tokens();
        private readonly X509Certificate2 _issuer;
        private readonly ConcurrentDictionary<string, (string Challenge, string RedirectUri, string ClientId, string Nonce, DateTime Expires)> _codes = new();
        private readonly ConcurrentDictionary<string, (string Tfn, DateTime Created)> _sessions = new();
        private readonly ConcurrentDictionary<string, string> _levels = new();
        private readonly ConcurrentDictionary<long, string> _tasks = new();
        private long _lastTaskId = 1000;

        /// <summary>
        /// Makes the credential issuer's certificate; the token signing key is made with the tokens.
        /// </summary>
        public SignInServer(Settings settings)
        {
            _settings = settings;

            var request = new CertificateRequest("CN=Credential issuer, O=PRIBEZA, C=AU", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            _issuer = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
        }

        private string CredentialsFolder => Path.Combine(_settings.Data, "credentials");
        #endregion

        #region Methods
        /// <summary>
        /// Maps the sign-in and session endpoints on their hosts.
        /// </summary>
        public void Map(WebApplication app)
        {
            // a signed-in call on the session host (not /cdn/ nor the session itself) needs a
            // session this server created, ended by neither sign-out nor its 60 minutes
            app.Use((context, next) => context.Request.Host.Host == SessionHost
                && !context.Request.Path.StartsWithSegments("/cdn") && !context.Request.Path.StartsWithSegments("/api/v1/session")
                && !(_sessions.TryGetValue(context.Request.Cookies[SessionCookie] ?? string.Empty, out var session) && DateTime.UtcNow - session.Created <= TimeSpan.FromMinutes(60))
                ? Results.Unauthorized().ExecuteAsync(context)
                : next());

            app.MapGet("/core2/connect/authorize", Authorize).RequireHost(AuthHost);
            app.MapPost("/core2/connect/token", Token).RequireHost(AuthHost);
            app.MapGet("/core2/.well-known/openid-configuration/jwks", () => Results.Json(_tokens.KeySet)).RequireHost(AuthHost);

            app.MapPost("/api/v1/securityattributes/loaranking", LoaRanking).RequireHost(AuthHost);
            app.MapPost("/api/v1/securityattributes/identities/{**id}", (HttpRequest request, string id) => SetIpLevel(request, "identityLoaRanking", id)).RequireHost(AuthHost);
            app.MapPost("/api/v1/securityattributes/clients/{**id}", (HttpRequest request, string id) => SetIpLevel(request, "clientLoaRanking", id)).RequireHost(AuthHost);

            app.MapPost("/api/v1/credentials", CreateCredential).RequireHost(AuthHost);
            app.MapGet("/api/v1/credentials/tasks/{id:long}", GetTask).RequireHost(AuthHost);
            app.MapGet("/api/v1/credentials/{serial}", GetCredential).RequireHost(AuthHost);
            app.MapPut("/api/v1/credentials/{serial}/bindings", UpdateBinding).RequireHost(AuthHost);

            app.MapGet("/api/v1/ping", () => Results.Ok()).RequireHost(PingHost);

            app.MapPost("/api/v1/session", CreateSession).RequireHost(SessionHost);
            app.MapDelete("/api/v1/session", (HttpRequest request) =>
            {
                _sessions.TryRemove(request.Cookies[SessionCookie] ?? string.Empty, out _);
                return Results.Json(new { response = new { } });
            }).RequireHost(SessionHost);
        }

        /// <summary>
        /// Signs the user in at once and redirects to the app's redirect URI with a code for the
        /// PKCE challenge (S256), or with an error.
        /// </summary>
        private IResult Authorize(HttpRequest request)
        {
            var query = request.Query;
            string redirectUri = query["redirect_uri"];
            string challenge = query["code_challenge"];
            if (string.IsNullOrEmpty(redirectUri))
            {
                return Results.BadRequest();
            }

            string result;
            if (query["response_type"] != "code")
            {
                result = "error=unsupported_response_type";
            }
            else if (query["code_challenge_method"] != "S256" || string.IsNullOrEmpty(challenge))
            {
                result = "error=invalid_request";
            }
            else
            {
                var code = NewId();
                _codes[code] = (challenge, redirectUri, query["client_id"], query["nonce"], DateTime.UtcNow.AddMinutes(5));
                result = "code=" + code;
            }

            return Results.Redirect($"{redirectUri}?{result}&state={Uri.EscapeDataString(query["state"].ToString())}");
        }

        /// <summary>
        /// Exchanges a code (authorization_code) or a user and device assertion (jwt-bearer) for an
        /// identity token and an access token.
        /// </summary>
        private async Task<IResult> Token(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            (string Issuer, string ClientId, string Subject, string Nonce)? grant = (string)form["grant_type"] switch
            {
                "authorization_code" => RedeemCode(form),
                "urn:ietf:params:oauth:grant-type:jwt-bearer" => RedeemAssertions(form),
                _ => null
            };
            if (grant == null)
            {
                return Results.Json(new { error = "invalid_grant" }, statusCode: StatusCodes.Status400BadRequest);
            }

            var (issuer, clientId, subject, nonce) = grant.Value;
            var now = DateTimeOffset.UtcNow;
            var acr = $"urn:id.example:tdif:acr:{_settings.IdentityStrength}:cl2";
            var idToken = new Dictionary<string, object>
            {
                ["iss"] = issuer, ["aud"] = clientId, ["sub"] = subject, ["client_id"] = clientId, ["acr"] = acr,
                ["iat"] = now.ToUnixTimeSeconds(), ["nbf"] = now.ToUnixTimeSeconds(), ["exp"] = now.AddHours(1).ToUnixTimeSeconds()
            };
            if (nonce != null)
            {
                idToken["nonce"] = nonce;
            }
            var accessToken = new Dictionary<string, object>(idToken)
            {
                ["aud"] = "https://" + SessionHost, ["tfn"] = _settings.UserTfn, ["scope"] = (string)form["scope"] ?? string.Empty
            };
            accessToken.Remove("nonce");

            return Results.Json(new { id_token = _tokens.Create(idToken), access_token = _tokens.Create(accessToken), token_type = "Bearer", expires_in = 3600 });
        }

        /// <summary>
        /// A code grant whose code, client, redirect URI and verifier match the authorize request;
        /// the challenge is the base64url SHA-256 of the verifier (S256).
        /// </summary>
        private (string, string, string, string)? RedeemCode(IFormCollection form)
        {
            if (!_codes.TryRemove((string)form["code"] ?? string.Empty, out var code) || code.Expires < DateTime.UtcNow
                || code.RedirectUri != form["redirect_uri"] || code.ClientId != form["client_id"])
            {
                return null;
            }

            var verifier = (string)form["code_verifier"] ?? string.Empty;
            var challenge = Base64UrlSha256(verifier);

            return challenge == code.Challenge ? (CodeIssuer, code.ClientId, _settings.UserSubject, code.Nonce) : null;
        }

        /// <summary>
        /// An assertion grant: the user assertion is signed with an issued user credential and the
        /// client assertion, naming the device credential as subject and issuer, with that one.
        /// </summary>
        private (string, string, string, string)? RedeemAssertions(IFormCollection form)
        {
            var user = ReadAssertion(form["assertion"]);
            var device = ReadAssertion(form["client_assertion"]);
            if (user == null || device == null || Tokens.Claim(device.Value, "sub") != Tokens.Claim(device.Value, "iss"))
            {
                return null;
            }

            return (AssertionIssuer, Tokens.Claim(device.Value, "iss"), Tokens.Claim(user.Value, "sub"), null);
        }

        /// <summary>
        /// The claims of an assertion for the token endpoint, signed with the issued credential its
        /// issuer names, or null.
        /// </summary>
        private JsonElement? ReadAssertion(string token)
        {
            try
            {
                var claims = JsonDocument.Parse(System.Buffers.Text.Base64Url.DecodeFromChars(token.Split('.')[1])).RootElement;
                var issuer = Tokens.Claim(claims, "iss") ?? string.Empty;
                var serial = issuer.StartsWith(CredentialIdPrefix) ? issuer.Substring(CredentialIdPrefix.Length) : string.Empty;
                var path = Path.Combine(CredentialsFolder, serial + ".cer");
                if (serial.Length == 0 || !serial.All(char.IsDigit) || !File.Exists(path) || Tokens.Claim(claims, "aud") != AssertionAudience)
                {
                    return null;
                }

                using var certificate = X509CertificateLoader.LoadCertificateFromFile(path);
                return Tokens.Read(token, certificate.GetRSAPublicKey());
            }
            catch (Exception)
            {
                // Whatever can't be read is no valid assertion.
                return null;
            }
        }

        /// <summary>
        /// Ranks the bearer token's identity level against the level stored for the identity and
        /// the client: notset, higher, equal or lower.
        /// </summary>
        private async Task<IResult> LoaRanking(HttpRequest request)
        {
            var strength = Strength(Bearer(request));
            if (strength == null)
            {
                return Results.Unauthorized();
            }

            var body = await JsonNode.ParseAsync(request.Body);
            var attributes = new List<object>();
            foreach (var type in body?["rankingTypes"]?.AsArray() ?? new JsonArray())
            {
                var name = type?.GetValue<string>();
                var id = (name == "clientLoaRanking" ? body["clientId"] : body["identityId"])?.GetValue<string>();
                var stored = _levels.TryGetValue($"{name}:{id}", out var level) ? level : null;
                var value = stored == null ? "notset" : string.CompareOrdinal(strength, stored) switch { > 0 => "higher", 0 => "equal", _ => "lower" };
                attributes.Add(new { name, value });
            }

            return Results.Json(new { securityAttributes = attributes });
        }

        /// <summary>
        /// Stores the identity proofing level sent for an identity or a client.
        /// </summary>
        private async Task<IResult> SetIpLevel(HttpRequest request, string rankingType, string id)
        {
            if (Strength(Bearer(request)) == null)
            {
                return Results.Unauthorized();
            }

            var body = await JsonNode.ParseAsync(request.Body);
            var level = body?["securityAttributes"]?["ipLevelAttributes"]?[0]?["value"]?.GetValue<string>();
            if (string.IsNullOrEmpty(level))
            {
                return Results.BadRequest();
            }

            _levels[$"{rankingType}:{Uri.UnescapeDataString(id)}"] = level.ToUpperInvariant();
            return Results.NoContent();
        }

        /// <summary>
        /// Issues a certificate for the PKCS#10 request at once and answers the task that holds it.
        /// </summary>
        private async Task<IResult> CreateCredential(HttpRequest request)
        {
            if (Bearer(request) == null)
            {
                return Results.Unauthorized();
            }

            var body = await JsonNode.ParseAsync(request.Body);
            byte[] certificate;
            try
            {
                certificate = Issue(Convert.FromBase64String(body?["p10"]?.GetValue<string>() ?? string.Empty));
            }
            catch (Exception exception) when (exception is FormatException || exception is AsnContentException || exception is CryptographicException)
            {
                return Results.Json(new { errorMessage = new { code = "CSR", text = "The certification request can't be read.", type = "Error" } }, statusCode: StatusCodes.Status400BadRequest);
            }

            using var issued = X509CertificateLoader.LoadCertificate(certificate);
            var serial = ToDecimal(issued.SerialNumber);
            Directory.CreateDirectory(CredentialsFolder);
            await File.WriteAllBytesAsync(Path.Combine(CredentialsFolder, serial + ".cer"), certificate);

            var id = Interlocked.Increment(ref _lastTaskId);
            _tasks[id] = issued.SerialNumber;
            return Results.Json(new { id, status = "Submitted", eta = 0 });
        }

        /// <summary>
        /// A finished task answers 303 See Other with its certificate's location.
        /// </summary>
        private IResult GetTask(HttpContext context, long id)
        {
            if (Bearer(context.Request) == null)
            {
                return Results.Unauthorized();
            }
            if (!_tasks.TryGetValue(id, out var serial))
            {
                return Results.Json(new { errorMessage = new { code = "TASK", text = "There is no such task.", type = "Error" } }, statusCode: StatusCodes.Status404NotFound);
            }

            context.Response.Headers.Location = $"/api/v1/credentials/{serial}";
            return Results.StatusCode(StatusCodes.Status303SeeOther);
        }

        /// <summary>
        /// The issued certificate (base64 DER) with this serial number.
        /// </summary>
        private async Task<IResult> GetCredential(HttpRequest request, string serial)
        {
            if (Bearer(request) == null)
            {
                return Results.Unauthorized();
            }

            var path = CredentialPath(serial);
            return path == null ? Results.NotFound() : Results.Json(new { p7 = Convert.ToBase64String(await File.ReadAllBytesAsync(path)) });
        }

        /// <summary>
        /// Stores the binding (strength and verification date) of an issued credential.
        /// </summary>
        private async Task<IResult> UpdateBinding(HttpRequest request, string serial)
        {
            if (Bearer(request) == null)
            {
                return Results.Unauthorized();
            }

            var path = CredentialPath(serial);
            if (path == null)
            {
                return Results.NotFound();
            }

            using var reader = new StreamReader(request.Body);
            await File.WriteAllTextAsync(Path.ChangeExtension(path, ".binding.json"), await reader.ReadToEndAsync());
            return Results.NoContent();
        }

        /// <summary>
        /// Starts a session for a valid access token and sets its cookie.
        /// </summary>
        private IResult CreateSession(HttpContext context)
        {
            var token = Bearer(context.Request);
            if (token == null)
            {
                return Results.Unauthorized();
            }

            var id = NewId();
            _sessions[id] = (Tokens.Claim(token.Value, "tfn"), DateTime.UtcNow);
            context.Response.Cookies.Append(SessionCookie, id, new CookieOptions { Path = "/" });
            return Results.Json(new { response = new { } });
        }

        /// <summary>
        /// Signs the certification request's subject and key as a certificate from the issuer, and
        /// returns it DER encoded.
        /// </summary>
        private byte[] Issue(byte[] pkcs10)
        {
            // CertificationRequest ::= SEQUENCE { info SEQUENCE { version, subject, subjectPKInfo, [0] attributes }, ... }
            var info = new AsnReader(pkcs10, AsnEncodingRules.DER).ReadSequence().ReadSequence();
            info.ReadInteger();
            var subject = new X500DistinguishedName(info.ReadEncodedValue().Span);
            var publicKey = PublicKey.CreateFromSubjectPublicKeyInfo(info.ReadEncodedValue().Span, out _);

            var request = new CertificateRequest(subject, publicKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var serial = RandomNumberGenerator.GetBytes(16);
            serial[0] = (byte)(serial[0] & 0x7F | 0x10);

            using var certificate = request.Create(_issuer, DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddYears(1), serial);
            return certificate.RawData;
        }

        /// <summary>
        /// The stored certificate file of a serial number (hexadecimal), or null.
        /// </summary>
        private string CredentialPath(string serial)
        {
            var path = Path.Combine(CredentialsFolder, ToDecimal(serial) + ".cer");
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// The claims of the request's bearer token, when this server signed it and it has not
        /// expired; otherwise null.
        /// </summary>
        private JsonElement? Bearer(HttpRequest request)
        {
            var authorization = request.Headers.Authorization.ToString();
            return authorization.StartsWith("Bearer ") ? _tokens.Validate(authorization.Substring(7)) : null;
        }

        /// <summary>
        /// The identity proofing level (IP1, IP2, IP3) in the claims' acr, or null.
        /// </summary>
        private static string Strength(JsonElement? claims)
        {
            var items = claims == null ? null : Tokens.Claim(claims.Value, "acr")?.Split(':');
            return items?.Length > 4 ? items[4].ToUpperInvariant() : null;
        }

        /// <summary>
        /// A serial number in decimal, as the credential ids name it.
        /// </summary>
        private static string ToDecimal(string hexadecimal)
            => BigInteger.TryParse("0" + hexadecimal, System.Globalization.NumberStyles.HexNumber, null, out var value) ? value.ToString() : "-";

        private static string Base64UrlSha256(string value)
            => System.Buffers.Text.Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(value)));

        private static string NewId() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        #endregion
    }
}
