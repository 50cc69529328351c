using Xamarin.Forms;

namespace PRIBEZA.App.Effects
{
    /// <summary>
    /// Marks a layout as one tappable item for screen readers, so a double tap runs its tap
    /// gesture. The platform effect does the marking.
    /// </summary>
    public class AccessibilityTappableEffect : RoutingEffect
    {
        public AccessibilityTappableEffect() : base("PRIBEZA.AccessibilityTappableEffect")
        {
        }
    }
}
