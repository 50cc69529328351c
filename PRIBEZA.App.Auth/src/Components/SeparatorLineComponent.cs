/*
 * Draws a 1-unit BoxView line whose colour and margin follow bindable properties. PagePadding and
 * IsEdgeToEdge both rerun UpdateMargin, so they can be set in either order and the margin ends up
 * the same.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Components
{
    /// <summary>
    /// A one unit line; edge to edge it reaches over the page's side padding.
    /// </summary>
    internal class SeparatorLineComponent : ContentView
    {
        #region Bindable Properties
        internal static readonly BindableProperty PagePaddingProperty = BindableProperty.Create(nameof(PagePadding), typeof(Thickness), typeof(SeparatorLineComponent), default(Thickness), propertyChanged: (bindable, oldValue, newValue) => ((SeparatorLineComponent)bindable).UpdateMargin());

        internal static readonly BindableProperty HasSafeAreaProperty = BindableProperty.Create(nameof(HasSafeArea), typeof(bool), typeof(SeparatorLineComponent), false);

        internal static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SeparatorLineComponent), Color.FromHex("#BED2D4"), propertyChanged: (bindable, oldValue, newValue) => ((SeparatorLineComponent)bindable)._line.Color = (Color)newValue);

        internal static readonly BindableProperty IsEdgeToEdgeProperty = BindableProperty.Create(nameof(IsEdgeToEdge), typeof(bool), typeof(SeparatorLineComponent), false, propertyChanged: (bindable, oldValue, newValue) => ((SeparatorLineComponent)bindable).UpdateMargin());
        #endregion

        private readonly BoxView _line;

        #region Constructor
        internal SeparatorLineComponent()
        {
            // Reads Color here because the change callback does not run for the default value, so
            // without this the line would not get #BED2D4.
            _line = new BoxView { HeightRequest = 1, Color = Color };
            Content = _line;
        }
        #endregion

        #region Properties
        internal Thickness PagePadding
        {
            get => (Thickness)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        internal bool HasSafeArea
        {
            get => (bool)GetValue(HasSafeAreaProperty);
            set => SetValue(HasSafeAreaProperty, value);
        }

        internal Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        internal bool IsEdgeToEdge
        {
            get => (bool)GetValue(IsEdgeToEdgeProperty);
            set => SetValue(IsEdgeToEdgeProperty, value);
        }
        #endregion

        private void UpdateMargin()
        {
            Margin = IsEdgeToEdge ? new Thickness(-PagePadding.Left, 0, -PagePadding.Right, 0) : new Thickness(0);
        }
    }
}
