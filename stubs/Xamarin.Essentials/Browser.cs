// Stand-in for Xamarin.Essentials.Browser and Launcher: each URI is handed to Platform.UriOpened.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// How a web page is opened.
    /// </summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    /// <summary>
    /// Opens web pages.
    /// </summary>
    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Platform.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Opens URIs in the app the system picks for them.
    /// </summary>
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Platform.OpenUri(uri);
            return Task.CompletedTask;
        }
    }
}
