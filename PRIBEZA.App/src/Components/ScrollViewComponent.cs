/*
 * Wraps a ScrollView as this component's content and forwards the BodyContent bindable property
 * into it, so a view that is set or bound from outside scrolls inside the component.
 */
using PRIBEZA.App.Components.Base;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// Scrolls its body content vertically.
    /// </summary>
    public class ScrollViewComponent : BaseComponent
    {
        /// <summary>
        /// The change callback copies each new value straight into the inner scroll view, so
        /// setting null empties it.
        /// </summary>
        public static readonly BindableProperty BodyContentProperty =
            BindableProperty.Create(nameof(BodyContent), typeof(View), typeof(ScrollViewComponent), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ScrollViewComponent)bindable)._scrollView.Content = (View)newValue);

        private readonly ScrollView _scrollView = new ScrollView();

        public ScrollViewComponent()
        {
            Content = _scrollView;
        }

        public View BodyContent
        {
            get => (View)GetValue(BodyContentProperty);
            set => SetValue(BodyContentProperty, value);
        }
    }
}
