using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEZA.App.Linux;
using Xunit;

namespace PRIBEZA.App.Tests.App.Start
{
    /// <summary>
    /// The app, started once for the test run as the host starts it, in a data folder of its own,
    /// and taken through its first-run onboarding to the dashboard. Tests drive it through the
    /// text screen's commands.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        /// <summary>
        /// The heading of the dashboard's screen.
        /// </summary>
        public const string Dashboard = "== Home ==";

        public AppFixture()
        {
            DataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pribeza-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            Xamarin.Essentials.Platform.DataDirectory = DataFolder;
            // the app starts with no database open, as in a new process
            Data.TestSQLite.DropConnections();
            Device = AppStart.Start();

            // the first run shows the onboarding screens, each left with its one button
            var screen = Device.Show();
            while (!screen.Contains(Dashboard) && FirstRunScreens.Count < 10)
            {
                FirstRunScreens.Add(screen);
                screen = Tap("See highlights", "Next", "Get started");
            }
            FirstRunScreens.Add(screen);
        }

        /// <summary>
        /// The running device.
        /// </summary>
        public LinuxDevice Device { get; }

        /// <summary>
        /// The data folder: databases, preferences.json, hosts and what the app writes.
        /// </summary>
        public string DataFolder { get; }

        /// <summary>
        /// Each screen of the first run, from the first onboarding screen to the dashboard.
        /// </summary>
        public List<string> FirstRunScreens { get; } = new List<string>();

        /// <summary>
        /// Carries out a text screen command (tap N, type N text, back, answer text, ...) and
        /// returns the screen.
        /// </summary>
        public string Send(string command) => Device.Send(command);

        /// <summary>
        /// Taps the first line of the screen that shows one of the texts, and returns the screen.
        /// </summary>
        public string Tap(params string[] texts)
        {
            var screen = Device.Show();
            var line = screen.Split('\n').FirstOrDefault(x => char.IsDigit(x.FirstOrDefault()) && texts.Any(x.Contains));
            Assert.True(line != null, $"No line shows {string.Join(" or ", texts)}:\n{screen}");
            return Device.Send("tap " + line.Substring(0, line.IndexOf('.')));
        }

        /// <summary>
        /// Goes back, answering any prompt, until the dashboard shows, and returns the screen.
        /// </summary>
        public string ReturnToDashboard()
        {
            var screen = Device.Show();
            for (var i = 0; i < 20 && !screen.StartsWith(Dashboard); i++)
            {
                screen = Device.Send("back");
            }
            Assert.True(screen.StartsWith(Dashboard), $"Back does not return to the dashboard:\n{screen}");
            return screen;
        }

        /// <summary>
        /// Opens the app again over the same data, as a later run does (optionally with the host's
        /// argument: a file or link), and returns the screen.
        /// </summary>
        public string Relaunch(string argument = null)
        {
            AppStart.Relaunch(Device, argument);
            return Device.Show();
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
                // the app may still hold a file open; the temporary folder is left behind
            }
        }
    }

    /// <summary>
    /// The tests that use the running app: [Collection(AppCollection.Name)] and an AppFixture
    /// constructor parameter.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
        public const string Name = "App";
    }
}
