using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Components
{
    /// <summary>
    /// The base of Auth's components: the text a screen reader reads for the component.
    /// </summary>
    internal class BaseComponent : ContentView
    {
        internal static readonly BindableProperty AccessibilityTextProperty = BindableProperty.Create(nameof(AccessibilityText), typeof(string), typeof(BaseComponent), propertyChanged: (bindable, oldValue, newValue) => ((BaseComponent)bindable).OnAccessibilityTextChanged((string)newValue));

        internal string AccessibilityText
        {
            get => (string)GetValue(AccessibilityTextProperty);
            set => SetValue(AccessibilityTextProperty, value);
        }

        /// <summary>
        /// Names the component for screen readers.
        /// </summary>
        protected virtual void OnAccessibilityTextChanged(string accessibilityText)
        {
            AutomationProperties.SetName(this, accessibilityText);
        }
    }
}
