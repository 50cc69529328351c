/*
 * Puts one white, bold, 12-point CustomLabel inside a rounded, shadowless Frame with a fixed
 * background colour. The label's text is bound to Value, and its AccessibilitySettings to the
 * component's own.
 */
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.Controls;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A short value, such as a count or status, in a rounded box.
    /// </summary>
    public class PillComponent : BaseComponent
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so an unset pill still renders its padded
        /// rounded box.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(PillComponent), string.Empty);

        public PillComponent()
        {
            var label = new CustomLabel
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#FFFFFF")
            };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));
            label.SetBinding(CustomLabel.AccessibilitySettingsProperty, new Binding(nameof(AccessibilitySettings), source: this));

            Content = new Frame
            {
                Padding = new Thickness(8, 2),
                CornerRadius = 10,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#0E8387"),
                VerticalOptions = LayoutOptions.Center,
                Content = label
            };
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
