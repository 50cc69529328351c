/*
 * Builds the page shown when biometric enrolment fails, for an error value of any type T. The
 * constructor wraps the error and the TaskCompletionSource in a BiometricEnrolmentErrorViewModel,
 * makes it the binding context, and binds an icon, a title, two descriptions, four instruction
 * labels, an error code and one primary button to its properties. All wording therefore comes from
 * the view model, not from this class. Optional parts bind IsVisible through
 * NotNullOrDefaultConverter to the property they display. Page padding depends on the button's
 * bottom text, and both the hardware back button and an attempt to dismiss the page go to the view
 * model's HandleBackButton.
 */
using System;
using System.Threading.Tasks;

using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Components;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Converters;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;

using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    internal class BiometricEnrolmentErrorView<T> : BaseContentPage<BiometricEnrolmentErrorViewModel<T>>
    {
        #region properties
        /// <summary>
        /// Kept as a field, unlike the other controls, because GetPagePadding reads its BottomText
        /// after construction.
        /// </summary>
        ButtonComponent _primaryButton;
        #endregion

        #region overrides
        /// <summary>
        /// The screen name is built on each read from the view model's ErrorDescription, so every
        /// error kind is reported as its own screen, e.g. "Biometric Enrolment X Error" for an
        /// ErrorDescription of X.
        /// </summary>
        internal override string AnalyticsScreenName => $"Biometric Enrolment {ViewModel.ErrorDescription} Error";
        #endregion

        #region constructors
        internal BiometricEnrolmentErrorView(T error, TaskCompletionSource<bool> taskCompletionSource) : base(true)
        {
            // Any exception while building the page is logged and swallowed, leaving the page with
            // whatever was set before the failure.
            try
            {
                #region binding context
                // The view model has to be the binding context before the SetBinding calls below,
                // since each binding names a view model property through nameof.
                BindingContext = ViewModel = new BiometricEnrolmentErrorViewModel<T>(error, taskCompletionSource);
                #endregion

                #region toolbar item
                // A toolbar item is added only when the view model supplies one.
                if (!ViewModel.ToolbarItem.IsNullOrDefault())
                {
                    ToolbarItems.Add(ViewModel.ToolbarItem);
                }
                #endregion

                #region image
                var image = new CustomSvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 72,
                    WidthRequest = 72,
                    IsVisible = true,
                };
                image.SetBinding(CustomSvgCachedImage.SourceProperty, nameof(ViewModel.Image));
                // The icon is left out of the accessibility tree, so screen readers start at the
                // title.
                AutomationProperties.SetIsInAccessibleTree(image, false);
                #endregion

                #region labels
                var errorTitleLabel = new CustomLabel
                {
                    TextColor = Color.FromHex("#002341"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Title),
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsAccessibilityHeader = true,
                };
                errorTitleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Title));

                var error1Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem,
                };
                error1Label.SetBinding(Label.TextProperty, nameof(ViewModel.Description1));

                var error2Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem,
                };
                // Visibility and text are both bound to Description2, so the label's visibility
                // follows the same value it displays.
                error2Label.SetBinding(IsVisibleProperty, nameof(ViewModel.Description2), converter: new NotNullOrDefaultConverter());
                error2Label.SetBinding(Label.TextProperty, nameof(ViewModel.Description2));

                var helperText1Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Start,
                    AccessibilitySettings = Values.ReplacePribezaTextItem,
                };
                // The instruction labels bind FormattedText rather than Text, so each instruction
                // can carry its own span formatting.
                helperText1Label.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction1));

                var helperText2Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                helperText2Label.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction2));

                var helperText3Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                helperText3Label.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction3));

                var helperText4Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Start,
                    AccessibilitySettings = Values.ReplacePribezaTextItem,
                };
                helperText4Label.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Instruction4));

                var helpTextStack = new StackLayout
                {
                    Children =
                    {
                        helperText1Label,
                        helperText2Label,
                        helperText3Label,
                        helperText4Label,
                    }
                };
                // The whole instruction block hangs on Instruction1 alone; Instruction2 to
                // Instruction4 appear only while Instruction1 passes the converter.
                helpTextStack.SetBinding(IsVisibleProperty, nameof(ViewModel.Instruction1), converter: new NotNullOrDefaultConverter());

                var errorCodeLabel = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem,
                };
                errorCodeLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.ErrorCode), converter: new NotNullOrDefaultConverter());
                errorCodeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.ErrorCode));
                #endregion

                #region primary button
                _primaryButton = new ButtonComponent
                {
                    Style = ButtonComponent.PrimaryButtonComponentStyle,
                    Margin = new Thickness(0, 20, 0, 0),
                    VerticalOptions = LayoutOptions.End,
                };
                _primaryButton.SetBinding(ButtonComponent.CommandProperty, nameof(ViewModel.PrimaryButtonCommand));
                _primaryButton.SetBinding(ButtonComponent.TextProperty, nameof(ViewModel.PrimaryButtonText));
                // Screen readers announce the same text that is shown on the button.
                _primaryButton.SetBinding(ButtonComponent.AccessibilityTextProperty, nameof(ViewModel.PrimaryButtonText));
                _primaryButton.SetBinding(ButtonComponent.BottomTextProperty, nameof(ViewModel.PrimaryButtonBottomText));
                _primaryButton.SetBinding(ButtonComponent.HelpTextProperty, nameof(ViewModel.PrimaryButtonHelpText));
                #endregion

                #region view content
                BackgroundColor = Color.White;

                var scrollView = new ScrollViewComponent
                {
                    BodyContent = new StackLayout
                    {
                        Spacing = 0,
                        Children =
                        {
                            new StackLayout
                            {
                                // CenterAndExpand lets this block take up the spare height, which
                                // keeps the content centred and pushes the End-aligned button to
                                // the bottom.
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Spacing = 17,
                                Children =
                                {
                                    image,
                                    errorTitleLabel,
                                    error1Label,
                                    helpTextStack,
                                    error2Label,
                                    errorCodeLabel
                                }
                            },
                            _primaryButton
                        }
                    }
                };
                Content = scrollView;
                #endregion
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// The incoming type is ignored: a blank or missing bottom text on the button gives
        /// PageWithButton, and any other text gives PageWithButtonAndBottomLabel.
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            try
            {
                type = _primaryButton.BottomText.IsNullOrWhiteSpace() ? PageStyle.PageWithButton : PageStyle.PageWithButtonAndBottomLabel;
            }
            catch(Exception ex)
            {
                // If _primaryButton was never assigned, the exception is logged and the caller's
                // original type is passed to the base instead.
                ServiceUtilities.Logging.LogError(ex);
            }

            return base.GetPagePadding(type);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                ViewModel.HandleBackButton();
                // Returning true tells Xamarin.Forms the back press is handled, so the default
                // back navigation does not run.
                return true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // On failure false is returned, which lets the platform's default back navigation
                // go ahead.
                return false;
            }
        }

        internal override void OnAttemptToDismissModal()
        {
            try
            {
                // Dismissing the page goes through the same handler as the back button, so both
                // exits behave alike.
                ViewModel.HandleBackButton();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        #endregion
    }
}
