/*
 * Builds the confirmation page shown once biometric login has been turned on. The constructor
 * hands the TaskCompletionSource to a BiometricEnrolmentSuccessViewModel and never uses it itself.
 * It then picks an icon and heading from ServiceUtilities.Biometric.Description and lays out fixed
 * help text above a Continue button bound to ContinueCommand. The hardware back button and any
 * attempt to dismiss the page both run CancelCommand instead.
 */
using System;
using System.Threading.Tasks;

using PRIBEZA.App.Auth.Components;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;

using FFImageLoading.Svg.Forms;

using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    internal class BiometricEnrolmentSuccessView : BaseContentPage<BiometricEnrolmentSuccessViewModel>
    {
        #region overrides
        internal override string AnalyticsScreenName => "Biometric Enrolment Success";
        #endregion

        #region constructors
        internal BiometricEnrolmentSuccessView(TaskCompletionSource<bool> taskCompletionSource) : base(true)
        {
            // Any exception while building the page is logged and swallowed, so the page may be
            // left only partly built.
            try
            {
                #region binding context
                BindingContext = ViewModel = new BiometricEnrolmentSuccessViewModel(taskCompletionSource);
                #endregion

                #region image
                var imageSource = default(SvgImageSource);
                // Matching is exact and case-sensitive: only "Face ID" and "Touch ID" get their
                // own icon, and any other value, including null, falls to the generic biometrics
                // icon.
                switch (ServiceUtilities.Biometric.Description)
                {
                    case "Face ID":
                        // Loaded as an embedded resource by its fully qualified resource name, so
                        // the file's namespace path must match it exactly.
                        imageSource = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.faceid.svg");
                        break;
                    case "Touch ID":
                        imageSource = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.touchid.svg");
                        break;
                    default:
                        imageSource = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.biometrics.svg");
                        break;
                }
                var image = new CustomSvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 72,
                    WidthRequest = 72,
                    Source = imageSource,
                    IsVisible = true
                };
                // The icon is left out of the accessibility tree, so screen readers begin at the
                // heading.
                AutomationProperties.SetIsInAccessibleTree(image, false);
                #endregion

                #region labels
                // A blank or missing description falls back to "Biometrics", so the header reads
                // "Face ID enabled" for "Face ID" and "Biometrics enabled" for null.
                var title = ServiceUtilities.Biometric.Description.IsNullOrWhiteSpace() ? "Biometrics" : ServiceUtilities.Biometric.Description;
                var headerLabel = new CustomLabel
                {
                    Text = $"{title} enabled",
                    TextColor = Color.FromHex("#002341"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Title),
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsAccessibilityHeader = true,
                };

                // One shared style gives all three spans the same colour and size; only the middle
                // span adds bold on top of it.
                var spanStyle = new Style(typeof(Span))
                {
                    Setters =
                    {
                        new Setter
                        {
                            Property = Span.TextColorProperty,
                            Value = Color.FromHex("#333333"),
                        },
                        new Setter
                        {
                            Property = Span.FontSizeProperty,
                            Value = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                        },
                    },
                };

                var helpTextLabel = new CustomLabel
                {
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                // Leading and trailing spaces in the outer spans supply the word
                                // gaps around the bold "Settings".
                                Text = "You can change login preferences via ",
                                Style = spanStyle,
                            },
                            new Span
                            {
                            Text = "Settings",
                                Style = spanStyle,
                                FontAttributes = FontAttributes.Bold,
                            },
                            new Span
                            {
                                Text = " in the app.",
                                Style = spanStyle,
                            },
                        },
                    },
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                #endregion

                #region continue button
                var continueButton = new ButtonComponent
                {
                    Text = "Continue",
                    Style = ButtonComponent.PrimaryButtonComponentStyle,
                    VerticalOptions = LayoutOptions.End,
                };
                // The button text is fixed, and only its command comes from the view model.
                continueButton.SetBinding(ButtonComponent.CommandProperty, nameof(ViewModel.ContinueCommand));
                #endregion

                #region view content
                BackgroundColor = Color.White;

                var scrollView = new ScrollViewComponent
                {
                    BodyContent = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                // CenterAndExpand takes up the spare height, so the button's
                                // End-aligned stack sits at the bottom of the scroll content.
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Spacing = 17,
                                Children =
                                {
                                    image,
                                    headerLabel,
                                    helpTextLabel,
                                }
                            },
                            new StackLayout
                            {
                                VerticalOptions = LayoutOptions.End,
                                Padding = new Thickness(0, 20, 0, 0),
                                Spacing = 0,
                                Children =
                                {
                                    continueButton,
                                },
                            },
                        }
                    }
                };
                Content = scrollView;
                #endregion
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// The padding style is always PageWithButton whatever is passed in, since this page's
        /// button never has bottom text.
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default) => base.GetPagePadding(PageStyle.PageWithButton);

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Back navigation runs CancelCommand with a default (null) parameter rather than
                // ContinueCommand, so leaving this way is handled as a cancel.
                ViewModel.CancelCommand.Execute(default);
                // Returning true marks the back press as handled, so Xamarin.Forms does not pop
                // the page itself.
                return true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // If the command throws, false lets the default back navigation go ahead.
                return false;
            }
        }

        internal override void OnAttemptToDismissModal()
        {
            try
            {
                // A dismiss attempt takes the same cancel path as the back button.
                ViewModel.CancelCommand.Execute(default);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        #endregion
    }
}
