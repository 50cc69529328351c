// Stands in for PRIBEZA.App.Droid's AccessibilityService_Android: no screen reader runs on the text
// screen.
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Accessibility on the Linux device: off, at the normal text scale.
    /// </summary>
    public partial class AccessibilityService_Linux : IAccessibilityService
    {
        public bool IsAccessibilityEnabled() => false;

        public void PostNotification(string message)
        {
        }

        public void SetAccessibilityFocus(View view, string announceWhenFocusedText = "")
        {
        }

        public double GetAccessibilityScaledMultiplier() => 1.0;
    }
}
