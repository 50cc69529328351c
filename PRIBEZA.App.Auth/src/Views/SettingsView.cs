/*
 * Builds the quick-login settings panel: a heading, a separator line, a biometric switch and a
 * myGov hint label, stacked 20 units apart. The view sets its own new SettingsViewModel as binding
 * context, so the switch and label bindings resolve against it. The separator's padding and
 * safe-area values come from binding factories supplied by the caller. Any exception during
 * construction is logged and swallowed.
 */
using PRIBEZA.App.Auth.Components;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Converters;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.ViewModels;

using System;

using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    using static Utilities.ServiceUtilities;
    internal class SettingsView : ContentView
    {
        internal SwitchComponent UseBiometricSwitch;
        internal CustomLabel UseMyGovLabel;
        private SeparatorLineComponent _separatorLine;

        internal SettingsView(Func<Binding> pagePaddingBinding, Func<Binding> hasSafeAreaBinding)
        {
            try
            {
                BindingContext = new SettingsViewModel();
                var secureLoginLabel = new CustomLabel
                {
                    Text = "SECURE LOGIN",
                    TextColor = Color.FromHex("#002341"),
                    FontSize = Font.GetNamedSize(NamedSize.Caption),
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 0, 0, -15),
                };

                _separatorLine = new();
                // Each factory is invoked here to get the Binding applied to the separator.
                _separatorLine.SetBinding(SeparatorLineComponent.PagePaddingProperty, pagePaddingBinding());
                _separatorLine.SetBinding(SeparatorLineComponent.HasSafeAreaProperty, hasSafeAreaBinding());
                
                var turnQuickLoginLabel = new CustomLabel
                {
                    Text = "Turn on or turn off quick login",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = Font.GetNamedSize(NamedSize.Medium)
                };
                
                var hasText = Biometric.Description;

                // The text falls back to "biometrics" when IsNullOrWhiteSpace reports true for the
                // description, so an empty description gives "Use biometrics".
                UseBiometricSwitch = new()
                {
                    Text = $"Use {(hasText.IsNullOrWhiteSpace() ? "biometrics" : hasText)}",
                };

                UseBiometricSwitch.SetBinding(SwitchComponent.IsToggledProperty, nameof(SettingsViewModel.LocalAuthenticationEnabled));

                UseMyGovLabel = new()
                {
                    Text = "Login using your myGov account linked to the PRIBEZA",
                    TextColor = Color.FromHex("#666666"),
                    FontSize = Font.GetNamedSize(NamedSize.Caption),
                };

                // This is bound to the same property as the switch, but through NotConverter, so
                // toggling the switch also changes this label's visibility.
                UseMyGovLabel.SetBinding(IsVisibleProperty, nameof(SettingsViewModel.LocalAuthenticationEnabled), converter: new NotConverter());

                Content = new StackLayout
                {
                    Padding = 0,
                    Spacing = 20,
                    Children =
                    {
                        secureLoginLabel,
                        _separatorLine,
                        turnQuickLoginLabel,
                        UseBiometricSwitch,
                        UseMyGovLabel,
                    }
                };
            }
            catch (Exception e)
            {
                // Construction stops at the failing step, so Content and the public fields may be
                // left unset.
                Logging.LogError(e);
            }
        }
    }
}
