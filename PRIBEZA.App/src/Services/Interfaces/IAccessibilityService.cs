using Xamarin.Forms;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Each member depends on the platform. PostNotification's text becomes an Android notification
    /// or an iOS announcement, so write it to be spoken. SetAccessibilityFocus needs a view that is
    /// already part of the visual tree.
    /// </summary>
    public interface IAccessibilityService
    {
        /// <summary>
        /// Returns true if accessibility services are running for this device.
        /// </summary>
        bool IsAccessibilityEnabled();
        
        /// <summary>
        /// Send the specified message to the platform message queue as notification (Android) or announcement (iOS).
        /// </summary>
        /// <param name="message">The message to send as notification or announcement to the platform queue.</param>
        void PostNotification(string message);

        /// <summary>
        /// Provide accessibility to a specific view.
        /// </summary>
        /// <param name="view">The view to focus accessibility to be specific to.</param>
        /// <param name="announceWhenFocusedText">Text to be announced when the specific view received accessibility focus.</param>
        void SetAccessibilityFocus(View view, string announceWhenFocusedText = "");

        /// <summary>
        /// Returns a multiple based on the device accessibility settings.
        /// </summary>
        /// <returns>A multiple based on the device accessibility settings.</returns>
        double GetAccessibilityScaledMultiplier();
    }
}
