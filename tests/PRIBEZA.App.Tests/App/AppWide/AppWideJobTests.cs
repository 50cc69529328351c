/*
 * Drives the started app through the shared AppFixture, sending text commands and reading each
 * rendered screen back as text. The help test pushes a business page on the UI thread and opens
 * help from its first toolbar item. It then writes a help file into a folder that a StandInServer
 * serves, and reopens help to see the served copy. The system-message test swaps the remote
 * configuration service for a test one and changes its published values between relaunches,
 * putting the previous service back in finally. The action-sheet test shows a sheet on the UI
 * thread and taps one of its actions.
 */
using System.Collections.Generic;
using System.IO;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using Xunit;

namespace PRIBEZA.App.Tests.App.AppWide
{
    /// <summary>
    /// The app-wide jobs any screen shows, through the app as the host starts it: help from a
    /// page's Help toolbar item, the system messages at start, and action sheets.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class AppWideJobTests
    {
        /// <summary>
        /// The one app shared by every test in this collection, given by xUnit, so whatever screen
        /// or state one test leaves is what the next one starts from.
        /// </summary>
        private readonly AppFixture _app;

        public AppWideJobTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void Help_ShowsTheBundledCopy_ThenTheCopyTheHelpContentHostServes()
        {
            // Starting from the dashboard gives the pushed page a known stack beneath it, so one
            // back returns to the business page.
            _app.ReturnToDashboard();
            _app.Device.UiThread.Invoke(() => AppNavigation.PushPage(new BusinessView(IndustryCode.Auto, new[] { BusinessCode.Airc001 })));
            _app.Device.Settle();
            var business = _app.Device.Show();
            // The Help item is numbered 1 on this page, which is why "toolbar 1" opens it below.
            Assert.Contains("1) Help", business);

            // No served copy exists yet, so this is the bundled text.
            var help = _app.Send("toolbar 1");
            Assert.StartsWith("== Business type ==", help);
            Assert.Contains("Select the business type that best describes", help);

            // The test relies on this file name being the one help is looked up by for this page;
            // the label text is absent from the bundled copy, so seeing it proves the served copy
            // was shown.
            var served = Directory.CreateDirectory(Path.Combine(_app.DataFolder, "served-help")).FullName;
            File.WriteAllText(Path.Combine(served, "business-performance-check-business-type.json"),
                "{\"content\":[{\"type\":\"Page title\",\"content\":[{\"text\":\"Business type\",\"style\":\"Heading\",\"attributes\":[]}]}," +
                "{\"type\":\"Label\",\"content\":[{\"text\":\"Served help text\",\"style\":\"Normal\",\"attributes\":[]}]}]}");
            // While the server answers for the help host, going back and reopening help fetches
            // again; WaitFor is used because the served text may arrive after the page opens.
            using (new StandInServer(new[] { "helpcontent.example" }, "--HelpContent", served))
            {
                _app.Send("back");
                _app.Send("toolbar 1");
                Assert.StartsWith("== Business type ==", _app.Device.WaitFor("Served help text"));
            }
            // Leaves the shared app on the dashboard for the next test.
            _app.ReturnToDashboard();
        }

        [Fact]
        public void SystemMessages_AtStart_UpdateAvailableOnceAVersion_LoginUnavailable_UpdateRequiredStopsTheApp()
        {
            // The app reads the test service's PublishedValues at each relaunch; the previous
            // service is kept so it can be put back.
            var remoteConfiguration = new TestRemoteConfigurationService();
            var previous = ServiceContainer.Resolve<IRemoteConfigurationService>();
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(remoteConfiguration);
            try
            {
                // A latest version far above this app's version is what gives the update-available
                // notice.
                remoteConfiguration.PublishedValues["platform_latest_app_version"] = "[{\"platformVersion\":\"10\",\"appVersion\":\"99.0\"}]";

                Assert.StartsWith("== Update available ==", _app.Relaunch());
                // After Skip, a second relaunch with the same values goes straight to the
                // dashboard, so the notice shows once for that version.
                Assert.StartsWith(AppFixture.Dashboard, _app.Tap("[ Skip ]"));
                Assert.StartsWith(AppFixture.Dashboard, _app.Relaunch());

                remoteConfiguration.PublishedValues["feature_authentication_enabled"] = false;
                Assert.StartsWith("== Login unavailable ==", _app.Relaunch());
                Assert.StartsWith(AppFixture.Dashboard, _app.Tap("[ Continue ]"));

                // With update required there is no Skip, so the app cannot be passed.
                remoteConfiguration.PublishedValues["platform_app_update_required"] = true;
                var required = _app.Relaunch();
                Assert.StartsWith("== Update required ==", required);
                Assert.DoesNotContain("[ Skip ]", required);
            }
            finally
            {
                // Restores the real service and relaunches, so later tests in the shared app do
                // not start under these published values.
                ServiceContainer.RegisterSingleton(previous);
                _app.Relaunch();
            }
        }

        [Fact]
        public void ActionSheet_RunsTheTappedActionAndAnswersTrue()
        {
            _app.ReturnToDashboard();
            var ran = new List<string>();
            var actions = new List<AlertAction>
            {
                new AlertAction("Share", action: (context, completion) => { ran.Add("Share"); completion(); }),
                new AlertAction("Cancel")
            };

            // ShowActionSheet must run on the UI thread; its task is kept and read only after the
            // tap, because it completes once an action is chosen.
            var answer = _app.Device.UiThread.Invoke(() => ServiceUtilities.Dialog.ShowActionSheet("Records", "Choose an action", actions));
            var sheet = _app.Device.Show();
            Assert.Contains("Choose an action", sheet);

            Assert.StartsWith(AppFixture.Dashboard, _app.Tap("Share"));
            Assert.True(answer.Result);
            Assert.Equal(new[] { "Share" }, ran);
        }
    }
}
