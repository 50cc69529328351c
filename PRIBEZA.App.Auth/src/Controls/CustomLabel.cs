using System.Runtime.CompilerServices;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models.Accessibility;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// A label whose spoken text is its text rewritten by its accessibility settings, and which
    /// the platform renderer can mark as a heading.
    /// </summary>
    internal class CustomLabel : Label
    {
        internal static readonly BindableProperty AccessibilitySettingsProperty = BindableProperty.Create(nameof(AccessibilitySettings), typeof(AccessibilitySettingsItem), typeof(CustomLabel));

        internal static readonly BindableProperty IsAccessibilityHeaderProperty = BindableProperty.Create(nameof(IsAccessibilityHeader), typeof(bool), typeof(CustomLabel), false);

        internal AccessibilitySettingsItem AccessibilitySettings
        {
            get => (AccessibilitySettingsItem)GetValue(AccessibilitySettingsProperty);
            set => SetValue(AccessibilitySettingsProperty, value);
        }

        internal bool IsAccessibilityHeader
        {
            get => (bool)GetValue(IsAccessibilityHeaderProperty);
            set => SetValue(IsAccessibilityHeaderProperty, value);
        }

        /// <summary>
        /// Keeps the spoken name in step with the text and the settings.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName || propertyName == FormattedTextProperty.PropertyName || propertyName == AccessibilitySettingsProperty.PropertyName)
            {
                var text = Text ?? FormattedText?.ToString();
                AutomationProperties.SetName(this, AccessibilitySettings == null ? null : text.ApplyAccessibility(AccessibilitySettings));
            }
        }
    }
}
