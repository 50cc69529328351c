using System;
using PRIBEZA.App.Common;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Classifies links by the app that opens them. Matching ignores case and surrounding blanks.
    /// </summary>
    public static class UrlUtilities
    {
        /// <summary>
        /// True for a store link: the app's store pages, or the itms-apps: and market: schemes the
        /// stores' apps open.
        /// </summary>
        public static bool IsAppStore(string url)
        {
            return StartsWith(url, Links.External.AppleAppStore)
                || StartsWith(url, Links.External.GooglePlayStore)
                || StartsWith(url, "itms-apps:")
                || StartsWith(url, "market:");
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
