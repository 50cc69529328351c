using System;
using System.Linq;
using System.Net.Http;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using Xunit;
using AppSession = PRIBEZA.App.Session.Session;

namespace PRIBEZA.App.Tests.App.SignedIn
{
    /// <summary>
    /// Signing in from the dashboard on the sign-in stand-in: the browser login, the access
    /// strength notice, quick login set up with a credential, signing out, quick login with the
    /// biometric prompt, secure login in the settings, shown once signed in, turning it off, and a
    /// session the server has ended signing the user out at its answer.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SignInTests
    {
        private readonly AppFixture _app;

        public SignInTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void BrowserLoginAndQuickLoginSetUp_ThenSignOut_ThenQuickLogin()
        {
            using (var server = new StandInServer(new[] { "auth.pribeza.example", "www.pribeza.example", "secure.portal.example" }, "--UserTfn", "123456782"))
            {
                if (_app.ReturnToDashboard().Contains("[ Log out ]"))
                {
                    _app.Tap("Log out");
                }
                ForgetSignIn();
                Assert.DoesNotContain("(Secure login)", OpenSettings());
                _app.ReturnToDashboard();
                _app.Tap("Log in");
                // the stand-in's user has a standard identity strength, which the app tells
                Assert.Contains("Your online access strength is now Standard", _app.Device.WaitFor("online access strength", 20000));
                _app.Tap("Continue");

                _app.Device.WaitFor("Set up quick login");
                _app.Tap("[ Set up quick login ]");
                _app.Send("answer Touch sensor");
                _app.Device.WaitFor("Biometrics enabled", 20000);
                _app.Tap("[ Continue ]");
                _app.Device.WaitFor("Log out", 20000);

                // the signed-in user is the session's, made from the access token
                Assert.Equal("123456782", _app.Device.UiThread.Invoke(() => ServiceUtilities.Authentication.User?.TFN));

                _app.Tap("Log out");
                _app.Device.WaitFor("Log in");
                Assert.False(_app.Device.UiThread.Invoke(() => ServiceUtilities.Authentication.IsAuthenticated));

                // the stored credential signs in with the biometric prompt, without the browser
                _app.Tap("Log in");
                _app.Device.WaitFor("Touch sensor", 20000);
                _app.Send("answer Touch sensor");
                _app.Device.WaitFor("online access strength", 20000);
                _app.Tap("[ Continue ]");
                var screen = _app.Device.WaitFor("Log out", 20000);
                Assert.StartsWith(AppFixture.Dashboard, screen);
                Assert.Equal("123456782", _app.Device.UiThread.Invoke(() => ServiceUtilities.Authentication.User?.TFN));

                // secure login in the settings turns quick login off
                OpenSettings();
                Assert.StartsWith("== Secure login ==", _app.Tap("(Secure login)"));
                var line = _app.Device.Show().Split('\n').SkipWhile(x => !x.Contains("Use biometrics")).First(x => x.Contains("switch"));
                Assert.Contains("switch: off", _app.Send("toggle " + line.Substring(0, line.IndexOf('.'))));
                Assert.False(_app.Device.UiThread.Invoke(() => global::PRIBEZA.App.Auth.Configuration.Settings.LocalAuthenticationEnabled));

                // a session the server has ended: the next signed-in call is refused, and Session's
                // answer signs the user out
                var session = _app.Device.UiThread.Invoke(() => AppSession.CookieContainer.GetCookies(new Uri("https://secure.portal.example"))["PribezaAuthenticationSessionId"].Value);
                var end = new HttpRequestMessage(HttpMethod.Delete, $"http://localhost:{server.Port}/api/v1/session") { Headers = { Host = "secure.portal.example" } };
                end.Headers.Add("Cookie", "PribezaAuthenticationSessionId=" + session);
                new HttpClient().Send(end);
                _app.ReturnToDashboard();
                _app.Tap("Accounts");
                _app.Device.WaitFor("Something went wrong");
                _app.ReturnToDashboard();
                Assert.StartsWith(AppFixture.Dashboard, _app.Device.WaitFor("[ Log in ]"));
                Assert.False(AppSession.HasSession);
                ForgetSignIn();
            }
        }

        /// <summary>
        /// Opens the settings from the dashboard's More menu, and returns the screen.
        /// </summary>
        private string OpenSettings()
        {
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            return _app.Tap("(Settings)");
        }

        /// <summary>
        /// Leaves the device as before any sign-in: no quick login and no remembered user.
        /// </summary>
        private void ForgetSignIn()
        {
            _app.Device.UiThread.Invoke(() =>
            {
                global::PRIBEZA.App.Auth.Configuration.Settings.LocalAuthenticationEnabled = false;
                global::PRIBEZA.App.Auth.Configuration.Settings.UserIdentity = null;
            });
        }
    }
}
