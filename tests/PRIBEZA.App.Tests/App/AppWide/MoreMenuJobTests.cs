/*
 * Runs the More-menu screens through the shared app. It navigates by tapping labels and through
 * On, which finds a control's number in the rendered screen and sends a command to it. The
 * feedback test starts a StandInServer for the portal host and reads the request body it saved;
 * the no-server test expects a pop-up instead. The settings test flips switches, reads Settings
 * directly and puts each value back. Each link is checked by the text the screen shows once it has
 * been tapped.
 */
using System.IO;
using System.Linq;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.AppWide
{
    /// <summary>
    /// The app-wide jobs under the dashboard's More menu, through the app as the host starts it:
    /// feedback with its pop-up on failure, settings, help and support with phone us, the links,
    /// and the about pages.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class MoreMenuJobTests
    {
        private readonly AppFixture _app;

        public MoreMenuJobTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Carries out a command on the first line after the line that shows the text and that
        /// shows the kind of control, and returns the screen.
        /// </summary>
        private string On(string command, string text, string kind, string value = null)
        {
            // Only lines that begin with a digit are numbered controls, for example "4. picker
            // ...".
            var lines = _app.Device.Show().Split('\n').Where(x => char.IsDigit(x.FirstOrDefault())).ToList();
            // Skips to the first line that holds the text, then takes the first line from there
            // that holds the kind, which can be that same line.
            var line = lines.SkipWhile(x => !x.Contains(text)).FirstOrDefault(x => x.Contains(kind));
            Assert.True(line != null, $"No {kind} follows {text}:\n{_app.Device.Show()}");
            // The number is everything before the first '.', so a value gives "pick 4 1"; with no
            // value, TrimEnd drops the trailing space and leaves "toggle 4".
            return _app.Send($"{command} {line.Substring(0, line.IndexOf('.'))} {value}".TrimEnd());
        }

        /// <summary>
        /// Opens the item of the dashboard's More menu, and returns the screen.
        /// </summary>
        private string OpenFromMore(string item)
        {
            // Starts from the dashboard so that More is on screen whatever the previous test left.
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            return _app.Tap($"({item})");
        }

        private string OpenHelpAndSupport() => OpenFromMore("Help and support");

        [Fact]
        public void Feedback_IsSentUnsignedAndAnswersWithTheSuccessScreen()
        {
            // The server stays up until the test ends, so it is still running when WaitFor sees
            // the success text.
            using var server = new StandInServer(new[] { "www.portal.example" });
            OpenHelpAndSupport();
            var form = _app.Tap("Give feedback");
            Assert.StartsWith("== Feedback ==", form);
            Assert.Contains("[ Submit ] (disabled)", form);

            // Tapping a star sets a rating, which enables Submit; picker choice 1 is what the sent
            // body shows as Idea.
            _app.Tap("(☆)");
            On("pick", "Rate your experience", "picker", "1");
            On("type", "What is your suggestion", "editor", "Show trips from last year");
            _app.Tap("[ Submit ]");
            _app.Device.WaitFor("Feedback submitted");

            // Single requires exactly one body to have been saved in the server's feedback folder.
            var sent = Directory.GetFiles(Path.Combine(server.Data, "feedback")).Select(File.ReadAllText).Single();
            Assert.Contains("\"userFeedbackTypeText\": \"Idea\"", sent);
            Assert.Contains("\"descriptionTextOne\": \"Show trips from last year\"", sent);
            Assert.StartsWith(AppFixture.Dashboard, _app.Tap("[ Got it ]"));
        }

        [Fact]
        public void FeedbackWithNoServer_ShowsTheErrorPopUp_AndStaysOnTheForm()
        {
            OpenHelpAndSupport();
            _app.Tap("Give feedback");
            _app.Tap("(☆)");
            // No server is running here, so submitting fails.
            var popUp = _app.Tap("[ Submit ]");

            Assert.DoesNotContain("== Feedback ==", popUp);
            // Dismissing the pop-up must land back on the form, not on the dashboard.
            var form = _app.Tap("[ OK ]", "[ Close ]", "[ Cancel ]");
            Assert.StartsWith("== Feedback ==", form);
        }

        [Fact]
        public void Settings_KeepTheSwitchesAndTheHomeScreenBackground()
        {
            var settings = OpenFromMore("Settings");
            Assert.StartsWith("== Settings ==", settings);
            // Reads the stored value first, so the check holds whatever state earlier runs left;
            // the second toggle puts it back.
            var usageData = Settings.SendUsageData;

            On("toggle", "Send usage data", "switch");
            Assert.Equal(!usageData, Settings.SendUsageData);
            On("toggle", "Send usage data", "switch");

            var homeScreen = _app.Tap("(Home screen)");
            // Save changes is disabled until another background is chosen.
            Assert.Contains("[ Save changes ] (disabled)", homeScreen);
            // Picks the first Geometric control after the Road line, which saves as the custom
            // background resource.
            On("toggle", "Road", "Geometric");
            Assert.StartsWith("== Settings ==", _app.Tap("[ Save changes ]"));
            Assert.Equal("Custom1DashboardBackgroundImage", Settings.DashboardBackgroundImageResourceName);

            _app.Tap("(Home screen)");
            // Picks the Road control after Choose, putting back the default background for later
            // tests.
            On("toggle", "Choose", "Road");
            _app.Tap("[ Save changes ]");
            Assert.Equal("DefaultDashboardBackgroundImage", Settings.DashboardBackgroundImageResourceName);
        }

        [Fact]
        public void HelpAndSupport_PhonesAndOpensItsLinks()
        {
            var helpAndSupport = OpenHelpAndSupport();
            Assert.StartsWith("== Help and support ==", helpAndSupport);
            Assert.Contains("Give feedback", helpAndSupport);

            Assert.Contains("web: https://social.example/linkedin/pribeza", _app.Tap("(LinkedIn)"));
            _app.ReturnToDashboard();
            OpenHelpAndSupport();

            Assert.StartsWith("== Phone us ==", _app.Tap("Phone us"));
            Assert.Contains("opened tel:132866", _app.Tap("(Businesses: 13 28 66)"));
            // Two backs pop Phone us and then Help and support, which shows that More lies beneath
            // them.
            Assert.StartsWith("== Help and support ==", _app.Send("back"));
            Assert.StartsWith("== More ==", _app.Send("back"));
        }

        [Fact]
        public void LinksAndAboutPages_OpenTheirLinks()
        {
            Assert.StartsWith("== Links ==", OpenFromMore("Links"));
            Assert.Contains("web: https://www.pribeza.example/", _app.Tap("(Visit pribeza.gov.au)"));

            OpenFromMore("About");

            Assert.StartsWith("== Our commitment to you ==", _app.Tap("(Our commitment to you)"));
            Assert.Contains("web: https://www.pribeza.example/taxpayers-charter", _app.Tap("(Taxpayers' Charter)"));
            OpenFromMore("About");

            Assert.StartsWith("== Disclaimer and privacy ==", _app.Tap("(Disclaimer and privacy)"));
            // The privacy page leads into Settings; the two backs return to About, so Licences can
            // be tapped there.
            Assert.StartsWith("== Settings ==", _app.Tap("(Change what the app shares in Settings)"));
            _app.Send("back");
            _app.Send("back");

            Assert.StartsWith("== Licences and attributions ==", _app.Tap("(Licences and attributions)"));
            Assert.Contains("web: https://github.com/xamarin/xamarin-android/blob/master/LICENSE", _app.Tap("(Xamarin.Android - MIT License)"));
        }
    }
}
