using Xamarin.Forms;

namespace PRIBEZA.App.Views.Common
{
    /// <summary>
    /// Shows one onboarding page of a carousel: the item is itself the page's view, placed inside
    /// the host page's padding.
    /// </summary>
    public class OnboardingItemTemplate : ContentView
    {
        public static readonly BindableProperty PagePaddingProperty =
            BindableProperty.Create(nameof(PagePadding), typeof(Thickness), typeof(OnboardingItemTemplate), default(Thickness), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((OnboardingItemTemplate)bindable).Padding = (Thickness)newValue);

        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.Create(nameof(SafeArea), typeof(Thickness), typeof(OnboardingItemTemplate), default(Thickness), BindingMode.TwoWay);

        public Thickness PagePadding
        {
            get => (Thickness)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        public Thickness SafeArea
        {
            get => (Thickness)GetValue(SafeAreaProperty);
            set => SetValue(SafeAreaProperty, value);
        }

        /// <summary>
        /// The bound item is the page's view, so it becomes the content.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is View view && view != Content)
            {
                (view.Parent as ContentView)?.SetValue(ContentProperty, null);
                Content = view;
            }
        }
    }
}
