using Android.Views;
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Auth.Droid.Services
{
    /// <summary>
    /// Provides an implementation of the <see cref="IAccessiblityService"/>
    /// contract for the Android platform.
    /// </summary>
    internal class AccessibilityService : IAccessiblityService
    {
        #region Methods

        /// <summary>
        /// Called to post a notification to the user about the app state.
        /// </summary>
        /// <param name="message"></param>
        public void PostNotification(string message)
        {
            // Announces through the current activity's window, so a null activity or window throws
            // here and nothing is caught.
            var currentActivity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var decorView = currentActivity.Window.DecorView;
            decorView.AnnounceForAccessibility(message);
        }
        #endregion
    }
}
