// Stands in for PRIBEZA.App.Auth.Droid's BrowserService (Custom Tabs sign-in browser): the page is
// fetched through the hosts map, following redirects, with its own cookies. A redirect back to the
// app hands the address to Auth as PRIBEZA.App.Auth.Droid's Platform.OnNewIntent does; any other
// end closes the browser.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Messages;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The sign-in browser.
    /// </summary>
    internal class BrowserService_Linux : IBrowserService
    {
        private readonly HttpClient _client = new HttpClient(new HostsMap(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }));

        public event EventHandler Closed;

        public void Open(string url) => Task.Run(async () =>
        {
            var uri = new Uri(url);
            try
            {
                for (var hops = 0; hops < 20 && !uri.ToString().StartsWith(Values.RedirectUrl, StringComparison.OrdinalIgnoreCase); hops++)
                {
                    using (var response = await _client.GetAsync(uri))
                    {
                        if (response.Headers.Location == null)
                        {
                            break;
                        }
                        uri = new Uri(uri, response.Headers.Location);
                    }
                }
            }
            catch (Exception ex)
            {
                LinuxDevice.Current?.Notice($"browser: {ex.Message}");
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (uri.ToString().StartsWith(Values.RedirectUrl, StringComparison.OrdinalIgnoreCase))
                {
                    ServiceUtilities.Messenger.Publish(new AuthenticationResultMessage(uri));
                }
                else
                {
                    LinuxDevice.Current?.Notice($"browser closed at {uri}");
                    Closed?.Invoke(this, EventArgs.Empty);
                }
            });
        });

        /// <summary>
        /// The browser closes itself; closing it from here throws, as on Android.
        /// </summary>
        public void Close() => throw new NotSupportedException();
    }
}
