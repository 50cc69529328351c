using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Effects
{
    /// <summary>
    /// Lets a screen reader's activation of a view run its tap gesture; the platform effect does
    /// the work.
    /// </summary>
    internal class AccessibilityTappableEffect : RoutingEffect
    {
        internal AccessibilityTappableEffect() : base("PRIBEZA.AccessibilityTappableEffect")
        {
        }
    }
}
