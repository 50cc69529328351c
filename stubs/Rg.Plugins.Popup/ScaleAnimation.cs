// Stand-in for Rg.Plugins.Popup's animations (package not served here): the settings a popup's
// XAML gives its show and hide animation. Nothing is drawn here, so they are only held.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// An animation a popup runs when it is shown and hidden.
    /// </summary>
    public interface IPopupAnimation
    {
    }

    /// <summary>
    /// Where a popup moves in from and out to.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Scales the popup in and out.
    /// </summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public uint DurationIn { get; set; }

        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }
    }
}
