using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The screen an analytics event is sent for.
    /// </summary>
    internal class AnalyticsContext
    {
        #region Constructor
        internal AnalyticsContext(Page page, string screenName)
        {
            Page = page;
            ScreenName = screenName;
        }
        #endregion

        #region Properties
        internal Page Page { get; }

        internal string ScreenName { get; }

        /// <summary>
        /// The page's class name.
        /// </summary>
        internal string ScreenClass => Page?.GetType().Name;
        #endregion
    }
}
