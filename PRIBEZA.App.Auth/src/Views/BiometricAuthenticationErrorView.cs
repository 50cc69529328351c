/*
 * Shows a full-screen error page after a biometric authentication failure, built entirely in code
 * with every visible value bound by name to a BiometricAuthenticationErrorViewModel. The
 * constructor creates that view model from the error, source, user identity and
 * TaskCompletionSource it receives. Optional parts such as the second description, the instruction
 * block, the error code and the secondary button have their visibility bound through
 * NotNullOrDefaultConverter to view-model properties. Once the page is built, GetPagePadding reads
 * the two buttons to pick a padding style. The hardware back button and an attempt to dismiss the
 * modal both go to the view model's HandleBackButton.
 */
namespace PRIBEZA.App.Auth.Views
{
    using System;
    using System.Threading.Tasks;
    using Components;
    using Converters;
    using Extensions;
    using FFImageLoading.Forms;
    using ViewModels;
    using Xamarin.Forms;

    /// <summary>
    /// Generic page whose type argument is the error type passed through to the view model, which
    /// derives the page's text, image and commands from it.
    /// </summary>
    internal class BiometricAuthenticationErrorView<T> : BaseContentPage<BiometricAuthenticationErrorViewModel<T>>
    {
        /// <summary>
        /// Kept as fields rather than locals because GetPagePadding inspects their visibility and
        /// bottom text after construction.
        /// </summary>
        private readonly ButtonComponent _secondaryButton;
        private readonly ButtonComponent _primaryButton;

        /// <summary>
        /// Built from the view model's ErrorDescription, so a description of "X" yields "Biometric
        /// Authentication X Error".
        /// </summary>
        internal override string AnalyticsScreenName =>
            "Biometric Authentication "
            + ViewModel.ErrorDescription
            + " Error";

        internal BiometricAuthenticationErrorView(
                T error,
                string source,
                string userIdentity,
                TaskCompletionSource<bool> taskCompletionSource)
            : base(true)
        {
            // Everything in the constructor runs inside one try, so an exception at any step is
            // logged and swallowed, and the page keeps only the properties set before the failure.
            try
            {
                // The chained assignment makes the same instance both the typed ViewModel and the
                // BindingContext, so every string-named binding below resolves against it.
                BindingContext =
                    ViewModel =
                        new BiometricAuthenticationErrorViewModel<T>(
                            error,
                            source,
                            userIdentity,
                            taskCompletionSource);

                // The toolbar item is added only when IsNullOrDefault reports a real value.
                if (!ViewModel.ToolbarItem.IsNullOrDefault())
                {
                    ToolbarItems.Add(ViewModel.ToolbarItem);
                }

                var image = new Controls.CustomSvgCachedImage
                                {
                                    HorizontalOptions = LayoutOptions.Center,
                                    HeightRequest = 72,
                                    WidthRequest = 72,
                                    IsVisible = true
                                };
                image.SetBinding(CachedImage.SourceProperty, nameof(ViewModel.Image));
                // Taking the image out of the accessible tree means screen readers skip it and
                // move straight to the title.
                Xamarin.Forms.AutomationProperties.SetIsInAccessibleTree(image, false);

                var title = new Controls.CustomLabel
                                {
                                    TextColor = Color.FromHex("#002341"),
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Title),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    IsAccessibilityHeader = true
                                };
                // IsAccessibilityHeader on this label marks the title as the page heading.
                title.SetBinding(Label.TextProperty, nameof(ViewModel.Title));

                var description1 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Center,
                                       AccessibilitySettings = Common.Values.ReplacePribezaTextItem
                                    };
                description1.SetBinding(Label.TextProperty, nameof(ViewModel.Description1));

                var description2 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Center,
                                       AccessibilitySettings = Common.Values.ReplacePribezaTextItem
                                    };
                // Visibility and text both come from Description2, so its visibility is tied to
                // that same property through the converter.
                description2.SetBinding(IsVisibleProperty, nameof(ViewModel.Description2), converter: new NotNullOrDefaultConverter());
                description2.SetBinding(Label.TextProperty, nameof(ViewModel.Description2));

                var instruction1 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Start,
                                       AccessibilitySettings = Common.Values.ReplacePribezaTextItem
                                    };
                // The instruction lines bind FormattedTextProperty rather than TextProperty, so
                // the view model supplies formatted text for each line.
                instruction1.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction1));

                var instruction2 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Start
                                    };
                instruction2.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction2));

                var instruction3 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Start
                                   };
                instruction3.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction3));

                var instruction4 = new Controls.CustomLabel
                                   {
                                       TextColor = Color.FromHex("#333333"),
                                       FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                       HorizontalTextAlignment = TextAlignment.Start,
                                       AccessibilitySettings = Common.Values.ReplacePribezaTextItem
                                    };
                instruction4.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction4));

                var instructionLayout = new StackLayout
                                        {
                                            Children =
                                            {
                                                instruction1,
                                                instruction2,
                                                instruction3,
                                                instruction4
                                            }
                                        };
                // Visibility of the whole block, all four lines, follows Instruction1 alone; the
                // values of Instruction2 to Instruction4 have no effect on it.
                instructionLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.Instruction1), converter: new NotNullOrDefaultConverter());

                var errorCode = new Controls.CustomLabel
                                      {
                                          TextColor = Color.FromHex("#333333"),
                                          FontAttributes = FontAttributes.Bold,
                                          FontSize = Utilities.ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                                          HorizontalTextAlignment = TextAlignment.Center,
                                          AccessibilitySettings = Common.Values.ReplacePribezaTextItem
                                      };
                // The error code label's visibility is driven by the same ErrorCode property it
                // displays.
                errorCode.SetBinding(IsVisibleProperty, nameof(ViewModel.ErrorCode), converter: new NotNullOrDefaultConverter());
                errorCode.SetBinding(Label.TextProperty, nameof(ViewModel.ErrorCode));

                _primaryButton = new ButtonComponent
                                 {
                                     Style = ButtonComponent.PrimaryButtonComponentStyle,
                                     VerticalOptions = LayoutOptions.End
                                 };
                // Command, text, accessibility text, bottom text and help text are all bound to
                // separate view-model properties; the accessibility text reuses PrimaryButtonText
                // so the spoken label matches the visible one.
                _primaryButton.SetBinding(ButtonComponent.CommandProperty, nameof(ViewModel.PrimaryButtonCommand));
                _primaryButton.SetBinding(ButtonComponent.TextProperty, nameof(ViewModel.PrimaryButtonText));
                _primaryButton.SetBinding(BaseComponent.AccessibilityTextProperty, nameof(ViewModel.PrimaryButtonText));
                _primaryButton.SetBinding(ButtonComponent.BottomTextProperty, nameof(ViewModel.PrimaryButtonBottomText));
                _primaryButton.SetBinding(ButtonComponent.HelpTextProperty, nameof(ViewModel.PrimaryButtonHelpText));
                // The primary button's margin is driven by SecondaryButtonText, the same property
                // that controls the secondary button's visibility. The converter picks between a
                // bottom margin of 10 and a bottom margin of 0, both with a top margin of 20, so
                // the spacing under the primary button follows whether a second button is present.
                _primaryButton.SetBinding(
                    View.MarginProperty,
                    nameof(ViewModel.SecondaryButtonText),
                    converter: new NotNullOrDefaultToValueConverter(
                        new Thickness(
                            0,
                            20,
                            0,
                            10),
                        new Thickness(
                            0,
                            20,
                            0,
                            0)));

                _secondaryButton = new ButtonComponent
                                   {
                                       Style = ButtonComponent.SecondaryButtonComponentStyle,
                                       VerticalOptions = LayoutOptions.End
                                   };
                _secondaryButton.SetBinding(ButtonComponent.CommandProperty, nameof(ViewModel.SecondaryButtonCommand));
                _secondaryButton.SetBinding(ButtonComponent.TextProperty, nameof(ViewModel.SecondaryButtonText));
                _secondaryButton.SetBinding(BaseComponent.AccessibilityTextProperty, nameof(ViewModel.SecondaryButtonText));
                _secondaryButton.SetBinding(ButtonComponent.BottomTextProperty, nameof(ViewModel.SecondaryButtonBottomText));
                _secondaryButton.SetBinding(ButtonComponent.HelpTextProperty, nameof(ViewModel.SecondaryButtonHelpText));
                // When SecondaryButtonText has no value, this binding governs the secondary
                // button's visibility; GetPagePadding reads IsVisible to decide which button's
                // bottom text matters.
                _secondaryButton.SetBinding(
                    IsVisibleProperty,
                    nameof(ViewModel.SecondaryButtonText),
                    converter: new NotNullOrDefaultConverter());

                BackgroundColor = Color.White;
                // The body is an outer stack with zero spacing holding two groups: the message
                // content and a button group aligned to the end, both inside the scroll component.
                Content = new Components.ScrollViewComponent
                          {
                              BodyContent =
                                  new StackLayout
                                  {
                                      Spacing = 0,
                                      Children =
                                      {
                                          new StackLayout
                                          {
                                              // CenterAndExpand lets the message group take the
                                              // leftover vertical space, which keeps the content
                                              // centred and pushes the button group to the bottom.
                                              HorizontalOptions = LayoutOptions.CenterAndExpand,
                                              VerticalOptions = LayoutOptions.CenterAndExpand,
                                              Spacing = 17,
                                              Children =
                                              {
                                                  image,
                                                  title,
                                                  description1,
                                                  instructionLayout,
                                                  description2,
                                                  errorCode
                                              }
                                          },
                                          new StackLayout
                                          {
                                              Spacing = 0,
                                              VerticalOptions = LayoutOptions.End,
                                              Children =
                                              {
                                                  _primaryButton,
                                                  _secondaryButton
                                              }
                                          }
                                      }
                                  }
                          };
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so construction of the page still
                // completes.
                Utilities.ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// Overwrites the incoming style with one chosen from whichever button is last on screen.
        /// If the secondary button is visible its BottomText decides, otherwise the primary's does.
        /// Empty or whitespace bottom text gives Default, and any other text gives
        /// BottomButtonWithHelpText. For example, a hidden secondary button and a primary with
        /// bottom text "Help" give BottomButtonWithHelpText.
        /// </summary>
        internal override Thickness GetPagePadding(Extensions.PageStyle type = Extensions.PageStyle.Default)
        {
            try
            {
                type = (_secondaryButton.IsVisible
                            ? _secondaryButton
                            : _primaryButton).BottomText.IsNullOrWhiteSpace()
                           ? Extensions.PageStyle.Default
                           : Extensions.PageStyle.BottomButtonWithHelpText;
            }
            catch (Exception e)
            {
                // If reading the buttons throws, for instance before they have been assigned, the
                // error is logged and the caller's style is passed to the base unchanged.
                Utilities.ServiceUtilities.Logging.LogError(e);
            }

            return base.GetPagePadding(type);
        }

        /// <summary>
        /// Routes the hardware back button to the view model instead of the default navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                ViewModel.HandleBackButton();

                // Returning true tells Xamarin.Forms the press was handled, so the platform does
                // not pop the page itself.
                return true;
            }
            catch (Exception e)
            {
                Utilities.ServiceUtilities.Logging.LogError(e);

                // On failure this returns false, which leaves the default back navigation to run.
                return false;
            }
        }

        /// <summary>
        /// Dismissing the modal goes through the same HandleBackButton path as the back button, so
        /// both exits behave alike; any exception is logged and dropped.
        /// </summary>
        internal override void OnAttemptToDismissModal()
        {
            try
            {
                ViewModel.HandleBackButton();
            }
            catch (Exception e)
            {
                Utilities.ServiceUtilities.Logging.LogError(e);
            }
        }
    }
}
