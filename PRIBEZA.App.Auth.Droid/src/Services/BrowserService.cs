/*
 * Opens a URL in CustomTabsActivity on Android with a slide-up transition. It forwards
 * subscriptions to that activity's static Closed event. Close is not supported here and throws.
 */
using System;
using PRIBEZA.App.Auth.Droid.Activities;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Droid.Services
{
    /// <summary>
    /// Provides an implementation of the <see cref="IBrowserService"/>
    /// contract for the Android platform.
    /// </summary>
    internal class BrowserService : IBrowserService
    {
        #region Events
        /// <summary>
        /// Handlers are added to the static event on CustomTabsActivity, so they stay attached
        /// until removed.
        /// </summary>
        public event EventHandler Closed
        {
            add => CustomTabsActivity.Closed += value;
            remove => CustomTabsActivity.Closed -= value;
        }
        #endregion

        #region Methods

        public void Open(string url)
        {
            try
            {
                using var intent = new Android.Content.Intent(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, typeof(CustomTabsActivity));
                // The URL travels to the activity as the "Url" extra.
                intent.PutExtra("Url", url);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
                // Must follow StartActivity so the slide-up animation applies to this transition.
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.OverridePendingTransition(Resource.Animation.SlideUp, Resource.Animation.None);
            }
            catch (Exception ex)
            {
                // Errors are logged and the browser simply does not open.
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public void Close()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
