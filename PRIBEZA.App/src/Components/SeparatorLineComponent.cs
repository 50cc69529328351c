/*
 * Draws a horizontal rule as a BoxView one unit high that fills the available width, with its
 * colour bound to this component's Color property.
 */
using PRIBEZA.App.Components.Base;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A one-pixel horizontal line between sections or rows.
    /// </summary>
    public class SeparatorLineComponent : BaseComponent
    {
        /// <summary>
        /// The default colour applies until a colour is set or bound.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SeparatorLineComponent), Color.FromHex("#DDDDDD"));

        public SeparatorLineComponent()
        {
            var line = new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand };
            // The binding's source is this component, so a later change to Color recolours the
            // line without rebuilding it.
            line.SetBinding(BoxView.ColorProperty, new Binding(nameof(Color), source: this));
            Content = line;
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }
}
