using PRIBEZA.App.Models.Accessibility;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// A label whose screen reader text follows its accessibility settings, and which can be
    /// announced as a heading.
    /// </summary>
    public class CustomLabel : Label
    {
        public static readonly BindableProperty AccessibilitySettingsProperty =
            BindableProperty.Create(nameof(AccessibilitySettings), typeof(AccessibilitySettingsItem), typeof(CustomLabel), null);

        public static readonly BindableProperty IsAccessibilityHeaderProperty =
            BindableProperty.Create(nameof(IsAccessibilityHeader), typeof(bool), typeof(CustomLabel), false);

        /// <summary>
        /// Acronyms, digits to spell out and text replacements for the screen reader.
        /// </summary>
        public AccessibilitySettingsItem AccessibilitySettings
        {
            get => (AccessibilitySettingsItem)GetValue(AccessibilitySettingsProperty);
            set => SetValue(AccessibilitySettingsProperty, value);
        }

        /// <summary>
        /// True when screen readers announce the label as a heading.
        /// </summary>
        public bool IsAccessibilityHeader
        {
            get => (bool)GetValue(IsAccessibilityHeaderProperty);
            set => SetValue(IsAccessibilityHeaderProperty, value);
        }

        /// <summary>
        /// The label's text as a screen reader reads it under its accessibility settings.
        /// </summary>
        public string AccessibilityText
        {
            get
            {
                var text = Text ?? FormattedText?.ToString();
                return AccessibilitySettings == null ? text : AccessibilitySettings.GetReadoutText(text);
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // With settings in place, the screen reader name follows the text.
            if (AccessibilitySettings != null
                && (propertyName == TextProperty.PropertyName
                    || propertyName == FormattedTextProperty.PropertyName
                    || propertyName == AccessibilitySettingsProperty.PropertyName))
            {
                AutomationProperties.SetName(this, AccessibilityText);
            }
        }
    }
}
