using System.Linq;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.AppWide
{
    /// <summary>
    /// Secure login in the settings, through the app as the host starts it: it shows once the user
    /// has signed in, and hosts the sign-in part's quick login switch.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SecureLoginJobTests
    {
        private readonly AppFixture _app;

        public SecureLoginJobTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Opens the item of the dashboard's More menu, and returns the screen.
        /// </summary>
        private string OpenFromMore(string item)
        {
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            return _app.Tap($"({item})");
        }

        [Fact]
        public void SecureLogin_ShowsInSettingsWhenSignedIn_AndTurnsQuickLoginOff()
        {
            using (new StandInServer(new[] { "auth.pribeza.example", "www.pribeza.example", "secure.portal.example" }))
            {
                Assert.DoesNotContain("(Secure login)", OpenFromMore("Settings"));
                _app.ReturnToDashboard();
                _app.Tap("Log in");
                _app.Device.WaitFor("online access strength", 20000);
                _app.Tap("Continue");
                _app.Device.WaitFor("Set up quick login");
                _app.Tap("[ Set up quick login ]");
                _app.Send("answer Touch sensor");
                _app.Device.WaitFor("Biometrics enabled", 20000);
                _app.Tap("[ Continue ]");
                _app.Device.WaitFor("Log out", 20000);
                try
                {
                    OpenFromMore("Settings");
                    Assert.StartsWith("== Secure login ==", _app.Tap("(Secure login)"));
                    var line = _app.Device.Show().Split('\n').SkipWhile(x => !x.Contains("Use biometrics")).First(x => x.Contains("switch"));
                    Assert.Contains("switch: off", _app.Send("toggle " + line.Substring(0, line.IndexOf('.'))));
                    Assert.False(_app.Device.UiThread.Invoke(() => global::PRIBEZA.App.Auth.Configuration.Settings.LocalAuthenticationEnabled));
                }
                finally
                {
                    _app.ReturnToDashboard();
                    _app.Tap("Log out");
                    _app.Device.WaitFor("Log in");
                    _app.Device.UiThread.Invoke(() => global::PRIBEZA.App.Auth.Configuration.Settings.UserIdentity = null);
                }
            }
        }
    }
}
