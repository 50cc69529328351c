using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEZA.App.Data;
using Xunit;

namespace PRIBEZA.App.Tests.App.Start
{
    /// <summary>
    /// The start: onboarding on the first run, and until its screens are seen to the end; the
    /// dashboard after it; the error screen when the records cannot be updated.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void FirstRunShowsOnboardingThenDashboard_LaterRunStartsAtDashboard()
        {
            var titles = _app.FirstRunScreens.Select(x => x.Split('\n')[0]).ToList();
            Assert.Equal(new[] { "== Welcome ==", "== Personalised view ==", "== Tax affairs ==", "== Deductions ==", "== Reporting & analytics ==", AppFixture.Dashboard }, titles);

            Assert.StartsWith(AppFixture.Dashboard, _app.Relaunch());
        }

        [Fact]
        public void PublishedRemoteConfiguration_ShowsItsMessageAtStart_AndInMoreMessages()
        {
            var published = Path.Combine(_app.DataFolder, "remote_configuration.json");
            File.WriteAllText(published, "{ \"feature_authentication_enabled\": \"false\" }");
            try
            {
                _app.Relaunch();
                _app.Device.WaitFor("== Login unavailable ==");
                _app.Tap("[ Continue ]");
                _app.Device.WaitFor(AppFixture.Dashboard);
                _app.Tap("[ More ]");
                Assert.Contains("Login is currently unavailable.", _app.Tap("(Messages)"));
                Assert.StartsWith("== More ==", _app.Tap("[ Dismiss ]"));
            }
            finally
            {
                File.Delete(published);
                _app.Relaunch();
            }
        }

        [Fact]
        public void OnboardingNotSeenToTheEnd_ShowsAgainOnTheNextRun()
        {
            _app.Device.UiThread.Invoke(() => Configuration.Settings.LastDisplayedAppOnboardingScreen = Common.AppOnboardingScreens.Default);

            // an existing user is shown what is new, without the deductions screen for new users
            var screens = new List<string> { _app.Relaunch() };
            while (!screens.Last().StartsWith(AppFixture.Dashboard) && screens.Count < 10)
            {
                screens.Add(_app.Tap("See highlights", "Next", "Get started"));
            }
            var titles = screens.Select(x => x.Split('\n')[0]).ToList();
            Assert.Equal(new[] { "== Updated ==", "== Personalised view ==", "== Tax affairs ==", "== Reporting & analytics ==", AppFixture.Dashboard }, titles);
        }

        [Fact]
        public void RecordsThatCannotBeUpdated_ShowTheErrorScreen_SkipOpensTheDashboard()
        {
            // records of an older layout (version 12) whose update fails: a view stands where one
            // of the tables belongs, and a view takes no new columns
            var database = DbAccessor.GetUserDatabaseConnection();
            database.Execute("DROP TABLE ClientTypeModel");
            database.Execute("CREATE VIEW ClientTypeModel AS SELECT 1 AS Dummy");
            database.Execute("PRAGMA user_version = 12");
            _app.Device.UiThread.Invoke(() => Configuration.Settings.LastDisplayedAppOnboardingScreen = Common.AppOnboardingScreens.Default);
            try
            {
                _app.Relaunch();
                Assert.StartsWith("== Update error ==", _app.Device.WaitFor("== Update error =="));

                // Skip opens the dashboard straight away, past the onboarding not yet seen to its end
                Assert.StartsWith(AppFixture.Dashboard, _app.Tap("[ Skip ]"));
            }
            finally
            {
                database.Execute("DROP VIEW ClientTypeModel");
                database.Execute($"PRAGMA user_version = {Version.GetSupportedDatabaseVersion().Version}");
                DbAccessor.InitialiseUserDatabases();
                _app.Device.UiThread.Invoke(() => Configuration.Settings.LastDisplayedAppOnboardingScreen = Common.AppOnboardingScreens.July2021);
                _app.Relaunch();
            }
        }
    }
}
