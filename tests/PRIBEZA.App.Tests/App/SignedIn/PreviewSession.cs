using System;
using System.Threading.Tasks;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Tests.App.SignedIn
{
    /// <summary>
    /// Turns the running app's preview mode on and signs in, as a user who set it in the
    /// preferences would, with the stand-in server for the codes tables that preview still fetches;
    /// disposing signs out, turns it off again and stops the server, leaving the dashboard.
    /// </summary>
    public sealed class PreviewSession : IDisposable
    {
        private readonly AppFixture _app;
        private readonly StandInServer _server;

        public PreviewSession(AppFixture app)
        {
            _app = app;
            _app.ReturnToDashboard();
            _server = new StandInServer(new[] { "secure.portal.example" });
            Run(async () =>
            {
                Configuration.Settings.IsPreviewEnabled = true;
                Dependencies.RegisterServiceClients();
                await ServiceUtilities.Authentication.Authenticate(null);
            });
        }

        /// <summary>
        /// Runs the work on the app's main thread, waits for it and for the app to settle.
        /// </summary>
        public void Run(Func<Task> work)
        {
            var done = _app.Device.UiThread.Invoke(work);
            _app.Device.Settle();
            Xunit.Assert.True(done.Wait(10000), "The work does not end:\n" + _app.Device.Show());
        }

        /// <summary>
        /// Shows the page as the app shows a page it opens.
        /// </summary>
        public string Open(Func<Page> page)
        {
            Run(() => AppNavigation.PushPage(page()));
            return _app.Device.Show();
        }

        public void Dispose()
        {
            // signs out as the user does, so the dashboard shows the signed-out user again
            if (_app.ReturnToDashboard().Contains("[ Log out ]"))
            {
                _app.Tap("Log out");
                _app.Device.WaitFor("Log in");
            }

            Run(() =>
            {
                Configuration.Settings.IsPreviewEnabled = false;
                Dependencies.RegisterServiceClients();
                return Task.CompletedTask;
            });
            _server.Dispose();
        }
    }
}
