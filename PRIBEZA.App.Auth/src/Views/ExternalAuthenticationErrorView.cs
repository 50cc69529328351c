/*
 * Shows an error screen after external authentication fails, driven by an
 * ExternalAuthenticationErrorViewModel built from the exception and the flow flags passed in. The
 * constructor creates the view model and makes it the binding context. It then builds an image, a
 * title, two descriptions, an error code and two buttons whose text, commands and visibility are
 * bound to view-model properties. Page padding is chosen from whichever button is visible and
 * whether it shows bottom text, and both hardware back and modal dismissal are routed to the view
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
    internal class ExternalAuthenticationErrorView : BaseContentPage<ExternalAuthenticationErrorViewModel>
    {
        /// <summary>
        /// Built on each read from the view model's ErrorDescription, so it follows the current
        /// value; a description of "Timeout" would give "External Authentication Timeout Error".
        /// </summary>
        internal override string AnalyticsScreenName => "External Authentication " + ViewModel.ErrorDescription + " Error";

        /// <summary>
        /// Kept as fields, unlike the other controls, because GetPagePadding reads their IsVisible
        /// and BottomText after construction.
        /// </summary>
        readonly ButtonComponent _primaryButton;
        readonly ButtonComponent _secondaryButton;

        #region Constructors

        /// <summary>
        /// All seven arguments are handed unchanged to the view model, which owns the completion
        /// source; the page never reads them itself. Everything runs inside one try block, so an
        /// exception at any step is logged and the page keeps only what was set before it, possibly
        /// no content.
        /// </summary>
        internal ExternalAuthenticationErrorView(Exception exception,
                                                 string source,
                                                 string userIdentity,
                                                 bool repromptLocalAuthentication,
                                                 bool refreshCredentials,
                                                 bool initiatedFromSettings,
                                                 TaskCompletionSource<bool> taskCompletionSource) : base(true)
        {
            try
            {
                // Assigned in one statement so that ViewModel and the binding context are the same
                // instance, which every property path below resolves against.
                BindingContext = ViewModel =
                    new ExternalAuthenticationErrorViewModel(exception,
                                                             source,
                                                             userIdentity,
                                                             repromptLocalAuthentication,
                                                             refreshCredentials,
                                                             initiatedFromSettings,
                                                             taskCompletionSource);

                // A toolbar item is added only when the view model supplies one that is not null
                // or default.
                if (!ViewModel.ToolbarItem.IsNullOrDefault())
                {
                    ToolbarItems.Add(ViewModel.ToolbarItem);
                }

                #region Button Setup

                _primaryButton = new ButtonComponent
                {
                    Style = ButtonComponent.PrimaryButtonComponentStyle,
                    VerticalOptions = LayoutOptions.End
                };

                // The same Text property also feeds the accessibility text, so screen readers
                // announce exactly the visible label.
                _primaryButton.SetBinding(ButtonComponent.CommandProperty, nameof(ExternalAuthenticationErrorViewModel.PrimaryButtonCommand));
                _primaryButton.SetBinding(ButtonComponent.TextProperty, nameof(ExternalAuthenticationErrorViewModel.PrimaryButtonText));
                _primaryButton.SetBinding(BaseComponent.AccessibilityTextProperty, nameof(ExternalAuthenticationErrorViewModel.PrimaryButtonText));
                _primaryButton.SetBinding(ButtonComponent.BottomTextProperty, nameof(ExternalAuthenticationErrorViewModel.PrimaryButtonBottomText));
                _primaryButton.SetBinding(ButtonComponent.HelpTextProperty, nameof(ExternalAuthenticationErrorViewModel.PrimaryButtonHelpText));
                // The margin depends on whether SecondaryButtonText has a value: the converter
                // chooses between two thicknesses that both have 20 on top and differ only in a
                // bottom of 10 or 0, which sets the gap above the secondary button.
                _primaryButton.SetBinding(View.MarginProperty,
                                          nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonText),
                                          converter: new NotNullOrDefaultToValueConverter(new Thickness(0, 20, 0, 10),
                                                                                          new Thickness(0, 20, 0, 0)));


                _secondaryButton = new ButtonComponent
                {
                    Style = ButtonComponent.SecondaryButtonComponentStyle,
                    VerticalOptions = LayoutOptions.End
                };

                _secondaryButton.SetBinding(ButtonComponent.CommandProperty, nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonCommand));
                _secondaryButton.SetBinding(ButtonComponent.TextProperty, nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonText));
                _secondaryButton.SetBinding(BaseComponent.AccessibilityTextProperty, nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonText));
                _secondaryButton.SetBinding(ButtonComponent.BottomTextProperty, nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonBottomText));
                _secondaryButton.SetBinding(ButtonComponent.HelpTextProperty, nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonHelpText));
                // Visibility is derived from SecondaryButtonText through the converter, so whether
                // the secondary button shows follows the text the view model gives it;
                // GetPagePadding depends on this IsVisible value.
                _secondaryButton.SetBinding(IsVisibleProperty,
                                            nameof(ExternalAuthenticationErrorViewModel.SecondaryButtonText),
                                            converter: new NotNullOrDefaultConverter());

                #endregion

                #region Page Content

                BackgroundColor = Color.White;

                var image = new CustomSvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 72,
                    WidthRequest = 72,
                    IsVisible = true,
                };

                // The image source is bound rather than fixed, so the view model decides the icon
                // for each error.
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                                 nameof(ExternalAuthenticationErrorViewModel.Image));
                // Removed from the accessibility tree because the icon carries no text; the title
                // below is marked as the header instead.
                AutomationProperties.SetIsInAccessibleTree(image, false);

                var titleLabel = new CustomLabel
                {
                    TextColor = Color.FromHex("#002341"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Title),
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsAccessibilityHeader = true,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                titleLabel.SetBinding(Label.TextProperty, nameof(ExternalAuthenticationErrorViewModel.Title));

                var description1Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                description1Label.SetBinding(Label.TextProperty, nameof(ExternalAuthenticationErrorViewModel.Description1));

                var description2Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                // Description2 drives both visibility and text, so a missing second description
                // hides the label instead of leaving an empty slot in the stack spaced at 17.
                description2Label.SetBinding(IsVisibleProperty,
                                             nameof(ExternalAuthenticationErrorViewModel.Description2),
                                             converter: new NotNullOrDefaultConverter());
                description2Label.SetBinding(Label.TextProperty,
                                             nameof(ExternalAuthenticationErrorViewModel.Description2));

                var errorCodeLabel = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                // Same pattern as Description2: the error code line is shown only according to
                // whether ErrorCode has a value.
                errorCodeLabel.SetBinding(IsVisibleProperty,
                                          nameof(ExternalAuthenticationErrorViewModel.ErrorCode),
                                          converter: new NotNullOrDefaultConverter());
                errorCodeLabel.SetBinding(Label.TextProperty,
                                          nameof(ExternalAuthenticationErrorViewModel.ErrorCode));

                var scrollView = new ScrollViewComponent();

                // The upper stack is centred and expands to fill spare height, which pushes the
                // button stack to the bottom of the scroll area. The buttons have zero spacing
                // because their gap comes from the primary button's bound margin.
                scrollView.BodyContent = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Children =
                            {
                                image,
                                titleLabel,
                                description1Label,
                                description2Label,
                                errorCodeLabel
                            },
                            Spacing = 17,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        },
                        new StackLayout
                        {
                            Children =
                            {
                                _primaryButton,
                                _secondaryButton
                            },
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.End
                        }
                    }
                };

                Content = scrollView;

                #endregion
            }
            catch (Exception exception1)
            {
                // Construction failures are logged and swallowed, so the page object is still
                // returned to whoever created it.
                ServiceUtilities.Logging.LogError(exception1);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The type argument is overwritten whenever this succeeds. The secondary button is checked
        /// if visible, otherwise the primary. Null or whitespace BottomText gives Form; anything
        /// else gives PageWithButtonHelpText. Example: secondary hidden and primary bottom text
        /// empty gives Form. If the buttons were never built, the exception is logged and the
        /// incoming type is passed on.
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            try
            {
                type = (_secondaryButton.IsVisible ? _secondaryButton : _primaryButton).BottomText.IsNullOrWhiteSpace()
                    ? PageStyle.Form
                    : PageStyle.PageWithButtonHelpText;
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);
            }

            return base.GetPagePadding(type);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so Xamarin.Forms does not pop the page
        /// and the view model decides what happens. If HandleBackButton throws, false lets the
        /// default back behaviour run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                ViewModel.HandleBackButton();

                return true;
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);

                return false;
            }
        }

        /// <summary>
        /// Modal dismissal goes through the same HandleBackButton path as hardware back, so both
        /// ways out of the page behave alike; errors are only logged.
        /// </summary>
        internal override void OnAttemptToDismissModal()
        {
            try
            {
                ViewModel.HandleBackButton();
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);
            }
        }

        #endregion
    }
}
