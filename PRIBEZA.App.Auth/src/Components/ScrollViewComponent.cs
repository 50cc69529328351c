/*
 * Layers a ScrollView over two equal-height coloured boxes in a two-row grid, so the top and
 * bottom background colours stay fixed while the body scrolls. Each bindable property's callback
 * writes straight onto the matching inner view, and both colours start transparent.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Components
{
    /// <summary>
    /// Scrolls its body; the top and bottom halves behind it show their own colours, so
    /// scrolling past either end shows the colour of that end.
    /// </summary>
    internal class ScrollViewComponent : ContentView
    {
        #region Bindable Properties
        /// <summary>
        /// Setting BodyContent swaps the scroll view's content; the previous view is simply
        /// dropped.
        /// </summary>
        internal static readonly BindableProperty BodyContentProperty = BindableProperty.Create(nameof(BodyContent), typeof(View), typeof(ScrollViewComponent), propertyChanged: (bindable, oldValue, newValue) => ((ScrollViewComponent)bindable)._scrollView.Content = (View)newValue);

        internal static readonly BindableProperty TopBackgroundColorProperty = BindableProperty.Create(nameof(TopBackgroundColor), typeof(Color), typeof(ScrollViewComponent), Color.Transparent, propertyChanged: (bindable, oldValue, newValue) => ((ScrollViewComponent)bindable)._top.Color = (Color)newValue);

        internal static readonly BindableProperty BottomBackgroundColorProperty = BindableProperty.Create(nameof(BottomBackgroundColor), typeof(Color), typeof(ScrollViewComponent), Color.Transparent, propertyChanged: (bindable, oldValue, newValue) => ((ScrollViewComponent)bindable)._bottom.Color = (Color)newValue);
        #endregion

        #region Fields
        private readonly ScrollView _scrollView;
        private readonly BoxView _top;
        private readonly BoxView _bottom;
        #endregion

        #region Constructor
        internal ScrollViewComponent()
        {
            _scrollView = new ScrollView();
            _top = new BoxView { Color = Color.Transparent };
            _bottom = new BoxView { Color = Color.Transparent };

            // Two star rows of weight 1 split the height in half, e.g. a height of 800 gives 400
            // to each box, with no spacing between them.
            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };
            grid.Children.Add(_top, 0, 0);
            grid.Children.Add(_bottom, 0, 1);
            // Added last so it is drawn above the boxes, and the row span makes it cover the full
            // height; the box colours show only where the body is see-through or past its ends.
            grid.Children.Add(_scrollView, 0, 0);
            Grid.SetRowSpan(_scrollView, 2);

            Content = grid;
        }
        #endregion

        #region Properties
        internal View BodyContent
        {
            get => (View)GetValue(BodyContentProperty);
            set => SetValue(BodyContentProperty, value);
        }

        internal Color TopBackgroundColor
        {
            get => (Color)GetValue(TopBackgroundColorProperty);
            set => SetValue(TopBackgroundColorProperty, value);
        }

        internal Color BottomBackgroundColor
        {
            get => (Color)GetValue(BottomBackgroundColorProperty);
            set => SetValue(BottomBackgroundColorProperty, value);
        }
        #endregion
    }
}
