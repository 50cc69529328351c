using PRIBEZA.App.Models.Accessibility;
using Xamarin.Forms;

namespace PRIBEZA.App.Components.Base
{
    /// <summary>
    /// Base of the app's components: how screen readers read them, and the page padding and safe
    /// area they take from the page to line up with its content.
    /// </summary>
    public class BaseComponent : ContentView
    {
        public static readonly BindableProperty AccessibilitySettingsProperty =
            BindableProperty.Create(nameof(AccessibilitySettings), typeof(AccessibilitySettingsItem), typeof(BaseComponent), null);

        public static readonly BindableProperty AccessibilityTextProperty =
            BindableProperty.Create(nameof(AccessibilityText), typeof(string), typeof(BaseComponent), null);

        /// <summary>
        /// The page's default padding; null when the component is not given one.
        /// </summary>
        public static readonly BindableProperty PagePaddingProperty =
            BindableProperty.Create(nameof(PagePadding), typeof(Thickness?), typeof(BaseComponent), null, BindingMode.TwoWay);

        public static readonly BindableProperty HasSafeAreaProperty =
            BindableProperty.Create(nameof(HasSafeArea), typeof(bool), typeof(BaseComponent), false, BindingMode.TwoWay);

        /// <summary>
        /// Acronyms, digits to spell out and text replacements for the screen reader.
        /// </summary>
        public AccessibilitySettingsItem AccessibilitySettings
        {
            get => (AccessibilitySettingsItem)GetValue(AccessibilitySettingsProperty);
            set => SetValue(AccessibilitySettingsProperty, value);
        }

        /// <summary>
        /// What a screen reader reads for the whole component.
        /// </summary>
        public string AccessibilityText
        {
            get => (string)GetValue(AccessibilityTextProperty);
            set => SetValue(AccessibilityTextProperty, value);
        }

        public Thickness? PagePadding
        {
            get => (Thickness?)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        public bool HasSafeArea
        {
            get => (bool)GetValue(HasSafeAreaProperty);
            set => SetValue(HasSafeAreaProperty, value);
        }
    }
}
