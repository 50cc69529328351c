/*
 * Exercises CustomMessageHandler end to end. Each test gets a fresh TestSessionServer and a client
 * whose connections reach that server, whatever host the URL names, while a session started from a
 * cookie for SessionHost is in place. Tests set the server's Respond to shape the answer. They
 * then check what the server recorded in Requests and how the static AppSession state (HasSession,
 * SessionUnavailable) changed. Because that state is static and shared, the constructor resets it
 * before each test and Dispose resets it after.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Exceptions;
using PRIBEZA.App.Session.Models;
using Xunit;
using AppSession = PRIBEZA.App.Session.Session;

namespace PRIBEZA.App.Tests.Session
{
    /// <summary>
    /// Tests in this collection share the static AppSession state, so xUnit runs them one at a time
    /// and not alongside other collections.
    /// </summary>
    [CollectionDefinition("Session", DisableParallelization = true)]
    public class SessionCollection
    {
    }

    /// <summary>
    /// The guard every app request passes: a CustomMessageHandler sending to a test server, in a
    /// session started from a cookie on the environment's host.
    /// </summary>
    [Collection("Session")]
    public class CustomMessageHandlerTests : IDisposable
    {
        private const string SessionHost = "https://secure.portal.example";

        /// <summary>
        /// SOAP 1.2 fault whose subcode is filled by string.Format; with "A951.29" the subcode
        /// value reads isf:A951.29. The template has no other braces, so Format replaces only that
        /// placeholder.
        /// </summary>
        private const string SoapFault = "<env:Envelope xmlns:env=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:isf=\"urn:isf\"><env:Body><env:Fault>" +
                                         "<env:Code><env:Value>env:Receiver</env:Value><env:Subcode><env:Value>isf:{0}</env:Value></env:Subcode></env:Code>" +
                                         "<env:Reason><env:Text xml:lang=\"en\">Fault</env:Text></env:Reason></env:Fault></env:Body></env:Envelope>";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test has its own server, socket file
        /// and recorded requests.
        /// </summary>
        private readonly TestSessionServer _server = new TestSessionServer();
        private readonly HttpClient _client;

        public CustomMessageHandlerTests()
        {
            var services = new TestSessionServices();
            // The same in-memory object serves as both the preferences and the logging service,
            // and is also registered below as Auth's preferences service.
            AppSession.Init(services, services);
            PRIBEZA.App.Auth.Services.ServiceContainer.RegisterSingleton<PRIBEZA.App.Auth.Services.Interfaces.IAppPreferencesService>(services);

            AppSession.SessionUnavailable = false;
            // Clears any session an earlier test left, so the Create below starts from empty; Wait
            // is used because a constructor cannot await.
            AppSession.ClearSession().Wait();

            var cookies = new CookieContainer();
            // The value session-1 is what the first test expects to come back as the CSRF header.
            cookies.Add(new Uri(SessionHost), new Cookie("PribezaAuthenticationSessionId", "session-1"));
            AppSession.SessionService.Create(cookies).Wait();

            _client = _server.CreateClient();
        }

        public void Dispose()
        {
            _client.Dispose();
            _server.Dispose();
            // the flag outlives the test: the running app's requests to the session host see it
            AppSession.SessionUnavailable = false;
            AppSession.ClearSession().Wait();
        }

        [Fact]
        public async Task RequestToTheSessionHostCarriesTheSessionCookieAsCsrfHeader()
        {
            await _client.GetAsync($"{SessionHost}/api/v1/Clients/TFN/1/ClientDetails");

            var request = _server.Requests.Single();
            Assert.Equal("session-1", request.Headers.GetValues("PribezaCsrfHeader").Single());
            Assert.Contains("PribezaAuthenticationSessionId=session-1", request.Headers.GetValues("Cookie").Single());
        }

        [Fact]
        public async Task MaintenancePageMakesTheSessionUnavailableForLaterRequests()
        {
            _server.Respond = _ => MaintenancePage();
            // A 200 carrying the maintenance header still throws. The second request, answered
            // with a plain 200, shows the session stays unavailable until the flag is reset.
            await Assert.ThrowsAsync<SessionUnavailableException>(() => _client.GetAsync($"{SessionHost}/api/v1/Clients/TFN/1/ClientDetails"));
            Assert.False(AppSession.HasSession);

            _server.Respond = _ => new HttpResponseMessage(HttpStatusCode.OK);
            await Assert.ThrowsAsync<SessionUnavailableException>(() => _client.GetAsync($"{SessionHost}/api/v1/Clients/TFN/1/ClientDetails"));
        }

        /// <summary>
        /// A null reason marks the row where the response comes back as sent and the session
        /// survives: a 500 whose subcode is A951.01.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, null, SessionExpiredReason.TimedOut)]
        [InlineData(HttpStatusCode.Forbidden, null, SessionExpiredReason.Other)]
        [InlineData(HttpStatusCode.InternalServerError, "A951.29", SessionExpiredReason.TimedOut)]
        [InlineData(HttpStatusCode.InternalServerError, "A951.30", SessionExpiredReason.TimedOut)]
        [InlineData(HttpStatusCode.InternalServerError, "A951.01", null)]
        public async Task AnswerThatEndsTheSessionThrowsSessionExpired(HttpStatusCode status, string isfError, SessionExpiredReason? reason)
        {
            _server.Respond = _ => isfError == null
                ? new HttpResponseMessage(status)
                : new HttpResponseMessage(status) { Content = new StringContent(string.Format(SoapFault, isfError), System.Text.Encoding.UTF8, "application/soap+xml") };

            var send = _client.GetAsync($"{SessionHost}/api/v1/Clients/TFN/1/ClientDetails");

            if (reason == null)
            {
                Assert.Equal(status, (await send).StatusCode);
                Assert.True(AppSession.HasSession);
            }
            else
            {
                var exception = await Assert.ThrowsAsync<SessionExpiredException>(() => send);
                Assert.Equal(reason, exception.Reason);
                Assert.False(AppSession.HasSession);
            }
        }

        [Fact]
        public async Task RequestToAnotherHostPassesUntouched()
        {
            // Both triggers at once, the maintenance header and a 401; a host other than
            // SessionHost must still get this answer unchanged.
            _server.Respond = _ =>
            {
                var response = MaintenancePage();
                response.StatusCode = HttpStatusCode.Unauthorized;
                return response;
            };

            var answer = await _client.GetAsync("https://www.portal.example/api/v1/ping");

            Assert.Equal(HttpStatusCode.Unauthorized, answer.StatusCode);
            Assert.False(_server.Requests.Single().Headers.Contains("PribezaCsrfHeader"));
            Assert.False(AppSession.SessionUnavailable);
            Assert.True(AppSession.HasSession);
        }

        private static HttpResponseMessage MaintenancePage()
        {
            var response = new HttpResponseMessage(HttpStatusCode.OK);
            response.Headers.Add("PRIBEZA-Generic-MaintenancePage", "true");
            return response;
        }
    }
}
