/*
 * Runs CredentialManager.CreateCredentials against the real credential service client, the
 * recording HTTP handler and a cryptography double, then checks the request sequence and what gets
 * stored. The constructor makes one self-signed certificate with its private key, exported as
 * base64 PKCS#12; the fake results endpoint hands this back as the issued credential. It also
 * builds an unsigned ID token for user-1 paired with access token access. The cryptography double
 * passes the issued value through unchanged, so the parsed credential keeps its key.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.ServiceClient.Implementations;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xunit;

namespace PRIBEZA.App.Tests.Auth
{
    public class CredentialManagerTests : IDisposable
    {
        private readonly AuthTestServices _services = new AuthTestServices();
        private readonly string _issuedCredential;
        private readonly TokenResponse _token;

        public CredentialManagerTests()
        {
            ServiceContainer.RegisterSingleton<ICredentialServiceClient>(new CredentialServiceClient());
            ServiceContainer.RegisterSingleton<ICryptographyService>(new CryptographyDouble());

            using (var key = RSA.Create(2048))
            {
                var certificate = new CertificateRequest("CN=credential", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
                // No password is given to Export, which matches ParsePkcs12 in the double loading
                // with a null password.
                _issuedCredential = Convert.ToBase64String(certificate.Export(X509ContentType.Pkcs12));
            }

            // With no signing credentials the JWT gets alg none; only its sub claim is needed.
            var idToken = new JwtSecurityTokenHandler().CreateEncodedJwt(new SecurityTokenDescriptor { Subject = new ClaimsIdentity(new[] { new Claim("sub", "user-1") }) });
            _token = new TokenResponse { IdToken = idToken, AccessToken = "access" };
        }

        public void Dispose() => _services.Dispose();

        [Fact]
        public async Task CreateCredentials_PollsEachTaskUntilItsResultIsReadyAndStoresBothCredentials()
        {
            var polls = 0;
            // Routes by method and path. The create POST answers with task id 7 and eta 0.
            _services.Handler.Respond = request =>
            {
                var path = request.RequestUri.AbsolutePath;
                if (request.Method == HttpMethod.Post && path == "/api/v1/credentials")
                {
                    return AuthenticationManagerTests.Json("{\"id\":7,\"eta\":0}");
                }

                if (path == "/api/v1/credentials/tasks/7")
                {
                    // Every other poll finds the task still running.
                    if (polls++ % 2 == 0)
                    {
                        return AuthenticationManagerTests.Json("{\"id\":7,\"status\":\"InProgress\",\"eta\":0}");
                    }

                    // The handler does not follow redirects, so the client itself must read
                    // Location and request the result.
                    var seeOther = new HttpResponseMessage(HttpStatusCode.RedirectMethod);
                    seeOther.Headers.Location = new Uri("/api/v1/credentials/results/7", UriKind.Relative);
                    return seeOther;
                }

                if (path == "/api/v1/credentials/results/7")
                {
                    return AuthenticationManagerTests.Json("{\"p7\":\"" + _issuedCredential + "\"}");
                }

                return new HttpResponseMessage(HttpStatusCode.NotFound);
            };

            await CredentialManager.CreateCredentials(_token);

            var requests = _services.Handler.Requests;
            Assert.Equal(
                new[] { "POST /api/v1/credentials", "GET /api/v1/credentials/tasks/7", "GET /api/v1/credentials/tasks/7", "GET /api/v1/credentials/results/7" },
                requests.Take(4).Select(x => $"{x.Request.Method} {x.Request.RequestUri.AbsolutePath}"));
            // Two credentials at four requests each (create, two polls, result) gives 8 requests.
            Assert.Equal(8, requests.Count);
            // The relative Location has been resolved against the service's base address.
            Assert.Equal("https://auth.pribeza.example/api/v1/credentials/results/7", requests[3].Request.RequestUri.ToString());
            Assert.Contains("\"cspType\":\"PRIBEZADeviceProfile\"", requests[0].Body);
            // requests[4] is the second create, which shows the device profile is requested before
            // the user profile.
            Assert.Contains("\"cspType\":\"PRIBEZAUserProfile\"", requests[4].Body);
            Assert.All(requests, x => Assert.Equal("Bearer access", x.Request.Headers.Authorization.ToString()));
            // GetValues throws if a request lacks the header and Single throws if it has more than
            // one value. Distinct collapsing to one value means all requests share one audit
            // session id.
            Assert.Single(requests.Select(x => x.Request.Headers.GetValues("X-AuditSessionId").Single()).Distinct());

            Assert.NotNull(CredentialManager.DeviceCredential);
            // HasPrivateKey is true because the double parses the issued PKCS#12, which includes
            // the key.
            Assert.True(CredentialManager.UserCredential.HasPrivateKey);
            // The generated password is kept in secure storage under this key and is 128
            // characters long.
            Assert.Equal(128, _services.SecureStorage.Values["Auth.UserCredentialPassword"].Length);
        }

        [Fact]
        public async Task CreateCredentials_FailedTask_ThrowsWithTheTasksMessage()
        {
            // Only the create path succeeds; every other call, including the first task poll,
            // reports Failed with message CS42.
            _services.Handler.Respond = request => request.RequestUri.AbsolutePath == "/api/v1/credentials"
                ? AuthenticationManagerTests.Json("{\"id\":7,\"eta\":0}")
                : AuthenticationManagerTests.Json("{\"id\":7,\"status\":\"Failed\",\"messages\":[{\"code\":\"CS42\",\"type\":\"Error\"}]}");

            var exception = await Assert.ThrowsAsync<CredentialServiceException>(() => CredentialManager.CreateCredentials(_token));

            // The exception records the endpoint where the failure was seen and carries the
            // service's message.
            Assert.Equal(CredentialServiceEndpoint.GetTask, exception.Endpoint);
            Assert.Equal("CS42", exception.Error.Code);
        }

        /// <summary>
        /// Stands in for the platform's key and PKCS#12 handling: the issued "certificate" is already
        /// a PKCS#12 with its key.
        /// </summary>
        private sealed class CryptographyDouble : ICryptographyService
        {
            public AsymmetricAlgorithm GenerateAsymmetricAlgorithm() => RSA.Create(2048);

            public string CreatePkcs10(string userIdentifier, string organizationalUnitName, string dnQualifier, AsymmetricAlgorithm algorithm) => "p10-" + userIdentifier;

            /// <summary>
            /// Returns the PKCS#7 text unchanged, so whatever the results endpoint sends is exactly
            /// what ParsePkcs12 receives.
            /// </summary>
            public string CreatePkcs12(AsymmetricAlgorithm algorithm, string pkcs7, string password) => pkcs7;

            public X509Certificate2 ParsePkcs12(string value, string password) => X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(value), null);
        }
    }
}
