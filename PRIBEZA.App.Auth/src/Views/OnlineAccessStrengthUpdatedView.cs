/*
 * Shows a confirmation screen after the online access strength changes. It has a fixed icon, a
 * title and descriptions bound to an OnlineAccessStrengthUpdatedViewModel, and two buttons with
 * fixed text. The constructor builds the view model from the strength type and completion source,
 * then wires the Continue, Learn more and tappable-description commands to it. Padding always uses
 * the bottom-text style because the Learn more button always carries bottom text. Hardware back is
 * handed to the view model, while modal dismissal is ignored.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Components;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Effects;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    internal class OnlineAccessStrengthUpdatedView : BaseContentPage<OnlineAccessStrengthUpdatedViewModel>
    {
        /// <summary>
        /// Evaluated on each read from the view model's Type, so a Type that prints as "Strong"
        /// gives "Online Access Strength Updated (Strong)".
        /// </summary>
        internal override string AnalyticsScreenName => "Online Access Strength Updated (" + ViewModel.Type + ")";

        #region Constructors

        /// <summary>
        /// Both arguments go straight to the view model, which owns the completion source.
        /// Exceptions anywhere in setup are logged, and the page may be left without content.
        /// </summary>
        internal OnlineAccessStrengthUpdatedView(IdentityStrengthType identityStrengthType, TaskCompletionSource<bool> taskCompletionSource) : base(true)
        {
            try
            {
                BindingContext = ViewModel = new OnlineAccessStrengthUpdatedViewModel(identityStrengthType, taskCompletionSource);

                #region Button Setup

                // Unlike the error screen, the button texts here are literals and only the
                // commands are bound. The fixed margin leaves 10 below this button, above Learn
                // more.
                var continueButton = new ButtonComponent
                {
                    Text = "Continue",
                    AccessibilityText = "Continue",
                    Style = ButtonComponent.PrimaryButtonComponentStyle,
                    Margin = new Thickness(0, 20, 0, 10),
                    VerticalOptions = LayoutOptions.End
                };

                continueButton.SetBinding(ButtonComponent.CommandProperty, nameof(OnlineAccessStrengthUpdatedViewModel.ContinueCommand));

                // HelpText spells out the visible BottomText in words for screen readers; both are
                // fixed, which is why GetPagePadding can always assume bottom text.
                var learnMoreButton = new ButtonComponent
                {
                    Text = "Learn more",
                    AccessibilityText = "Learn more",
                    BottomText = "Opens via taxportal.example",
                    HelpText = "Opens via TAX PORTAL DOT EXAMPLE",
                    Style = ButtonComponent.SecondaryButtonComponentStyle,
                    VerticalOptions = LayoutOptions.End
                };

                learnMoreButton.SetBinding(ButtonComponent.CommandProperty, nameof(OnlineAccessStrengthUpdatedViewModel.LearnMoreCommand));

                #endregion

                #region Page Content

                BackgroundColor = Color.White;

                // The icon is a fixed embedded SVG resource and is hidden from the accessibility
                // tree because it adds no text.
                var image = new CustomSvgCachedImage
                {
                    Source = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometrics.svg"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 72,
                    WidthRequest = 72,
                    IsVisible = true,
                };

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

                titleLabel.SetBinding(Label.TextProperty, nameof(OnlineAccessStrengthUpdatedViewModel.Title));

                // The gesture is attached to the whole label, so a tap anywhere on Description1
                // runs MyGovIdCommand, not only a tap on one span.
                var myGovIdTapGesture = new TapGestureRecognizer();

                myGovIdTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(OnlineAccessStrengthUpdatedViewModel.MyGovIdCommand));

                var description1Label = new CustomLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                // Bound to FormattedText rather than Text, so the view model supplies the styled
                // spans; no colour or font size is set on this label here, unlike its neighbours.
                // The effect added below marks the label as tappable for accessibility services.
                description1Label.SetBinding(Label.FormattedTextProperty, nameof(OnlineAccessStrengthUpdatedViewModel.Description1));
                description1Label.GestureRecognizers.Add(myGovIdTapGesture);
                description1Label.Effects.Add(new AccessibilityTappableEffect());

                var description2Label = new CustomLabel
                {
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AccessibilitySettings = Values.ReplacePribezaTextItem
                };

                description2Label.SetBinding(Label.TextProperty, nameof(OnlineAccessStrengthUpdatedViewModel.Description2));

                var scrollView = new ScrollViewComponent();

                // As on the error page, the centred, expanding upper stack pushes the button stack
                // to the bottom; the outer stack's spacing is also set to 0 here.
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
                                description2Label
                            },
                            Spacing = 17,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        },
                        new StackLayout
                        {
                            Children =
                            {
                                continueButton,
                                learnMoreButton
                            },
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.End
                        }
                    },
                    Spacing = 0
                };

                Content = scrollView;

                #endregion
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);
            }
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Ignores the requested type and always uses the bottom-text style, matching the Learn
        /// more button's permanent bottom text.
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default) => base.GetPagePadding(PageStyle.PageWithButtonBottomText);

        /// <summary>
        /// Returning true marks the back press as handled, so the view model decides navigation. If
        /// HandleBackButton throws, false lets the default back behaviour run.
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

        internal override void OnAttemptToDismissModal()
        {
            // NOTE: Cannot dismiss.
        }

        #endregion
    }
}
