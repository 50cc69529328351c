using System;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Classifies links by the app that opens them. Matching ignores case and surrounding blanks.
    /// </summary>
    public static class UrlUtilities
    {
        /// <summary>
        /// True for a store link: the itms-apps: or market: schemes, or the web stores'
        /// apps.apple.com, itunes.apple.com and play.google.com hosts.
        /// </summary>
        public static bool IsAppStore(string url)
        {
            if (StartsWith(url, "itms-apps:") || StartsWith(url, "market:"))
            {
                return true;
            }

            if (!Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri))
            {
                return false;
            }

            var host = uri.Host.ToLowerInvariant();
            return host == "apps.apple.com" || host == "itunes.apple.com" || host == "play.google.com";
        }

        /// <summary>
        /// True for a mailto: link.
        /// </summary>
        public static bool IsEmailAddress(string url) => StartsWith(url, "mailto:");

        /// <summary>
        /// True for a tel: link.
        /// </summary>
        public static bool IsTelephone(string url) => StartsWith(url, "tel:");

        private static bool StartsWith(string url, string prefix)
        {
            return url != null && url.Trim().StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
