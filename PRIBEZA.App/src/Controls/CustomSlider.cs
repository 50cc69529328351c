/*
 * Declares the bindable colours, corner radius and text style that the platform renderer reads to
 * draw the track and the values under it; the class itself holds no drawing logic.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// A slider with a gradient track and its minimum, middle and maximum values written under
    /// it, drawn by its platform renderer.
    /// </summary>
    public class CustomSlider : Slider
    {
        /// <summary>
        /// The three colours of the track's gradient, from its start through its centre to its end;
        /// each defaults to Color.Default until set.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public static readonly BindableProperty CenterColorProperty =
            BindableProperty.Create(nameof(CenterColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(CustomSlider), Color.Default);

        /// <summary>
        /// Declared as double with a 0d default, so the stored value and the wrapper's cast agree;
        /// an int default here would fail the cast in the getter.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CustomSlider), 0d);

        /// <summary>
        /// Colour and size of the minimum, middle and maximum values written under the track; the
        /// size defaults to 14.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(CustomSlider), 14d);

        /// <summary>
        /// Each wrapper goes through GetValue and SetValue, so bindings, styles and change
        /// notifications reach the renderer; a plain auto-property would bypass all three.
        /// </summary>
        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public Color CenterColor
        {
            get => (Color)GetValue(CenterColorProperty);
            set => SetValue(CenterColorProperty, value);
        }

        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }
    }
}
