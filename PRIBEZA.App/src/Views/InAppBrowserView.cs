using System;
using System.Threading.Tasks;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Views
{
    /// <summary>
    /// A web page inside the app, over the current page; closing it runs the opener's callback.
    /// </summary>
    public class InAppBrowserView : CustomContentPage
    {
        private readonly Action _closed;

        public InAppBrowserView(string url, Action closed = null)
        {
            _closed = closed;
            Title = new Uri(url).Host;
            ToolbarItems.Add(new ToolbarItem { Text = "Done", Command = new Command(async () => await OnBack()) });
            Content = new WebView { Source = url };
        }

        /// <summary>
        /// Closes every in-app browser opened from the same page, then runs the callback.
        /// </summary>
        public override async Task OnBack()
        {
            await InAppBrowserUtilities.CloseAll();
            _closed?.Invoke();
        }
    }
}
