/*
 * Builds the biometric quick-login enrolment page in code and hands its actions to a
 * BiometricEnrolmentViewModel. The constructor reads the device's biometric description, picks
 * matching wording and an embedded SVG, and stacks a white top section, a separator and a tinted
 * footer inside a scroll view. The footer holds a bulleted confirmation list and the set-up
 * button, which runs ContinueCommand. The Skip toolbar item and the hardware back button both run
 * CancelCommand. GetPagePadding divides the base page padding between the top and footer layouts
 * and returns zero, so those two inner layouts supply the insets.
 */
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Components;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models.Accessibility;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    /// <summary>
    /// Page whose layout is built entirely in the constructor; the view model created there is both
    /// the binding context and the typed ViewModel.
    /// </summary>
    class BiometricEnrolmentView : BaseContentPage<BiometricEnrolmentViewModel>
    {
        /// <summary>
        /// Assigned only in the constructor and read by GetPagePadding, which sets their Padding.
        /// </summary>
        private readonly StackLayout _topContentLayout;
        private readonly StackLayout _footerLayout;
        private readonly SeparatorLineComponent _separatorLine;

        /// <summary>
        /// Each colour paints its own section and also feeds the matching ScrollViewComponent
        /// background, so both sections look the same when scrolled past their content.
        /// </summary>
        private readonly Color _topBackgroundColor = Color.FromHex("FFFFFF");
        private readonly Color _noticeBackgroundColor = Color.FromHex("F6FAFA");

        /// <summary>
        /// Holds the raw description from ServiceUtilities.Biometric; the switch below compares it
        /// against exact strings.
        /// </summary>
        internal string BiometricDescription { get; set; }
        internal string LoginImageResourceString { get; set; }

        /// <summary>
        /// These labels are exposed as properties, while most other controls stay local to the
        /// constructor.
        /// </summary>
        internal CustomLabel DescriptionLabel1 { get; set; }

        internal CustomLabel AgreementLabel1 { get; set; }
        internal CustomLabel AgreementLabel2 { get; set; }
        internal CustomLabel AgreementLabel3 { get; set; }

        /// <summary>
        /// Fixed name reported for this screen regardless of biometric type.
        /// </summary>
        internal override string AnalyticsScreenName { get => "Biometric Enrolment"; }

        internal BiometricEnrolmentView(BiometricEnrolmentType type, string source, TaskCompletionSource<bool> taskCompletionSource) : base(true)
        {
            try
            {
                // The task completion source goes straight to the view model; this view never
                // completes it.
                BindingContext = ViewModel = new BiometricEnrolmentViewModel(type, source, taskCompletionSource);


                // Every switch branch overwrites these empty starting values.
                var biometricOption = string.Empty;
                var biometricPlural = string.Empty;
                var biometricSingular = string.Empty;

                BiometricDescription = ServiceUtilities.Biometric.Description;

                // Matching is exact and case-sensitive; any other value, including null, takes the
                // default branch. For example, "Face ID" makes the description read "set up Face
                // ID.", while an unrecognised value makes it read "set up biometrics." and loads
                // biometrics.svg.
                switch (BiometricDescription)
                {
                    case "Face ID":
                        biometricOption = BiometricDescription;
                        biometricPlural = "appearances";
                        biometricSingular = "appearance";
                        LoginImageResourceString = "PRIBEZA.App.Auth.Resources.faceid.svg";
                        break;
                    case "Touch ID":
                        biometricOption = BiometricDescription;
                        biometricPlural = "fingerprints";
                        biometricSingular = "fingerprints";
                        LoginImageResourceString = "PRIBEZA.App.Auth.Resources.touchid.svg";
                        break;
                    default:
                        biometricOption = "biometrics";
                        biometricPlural = "biometrics";
                        biometricSingular = "biometric";
                        LoginImageResourceString = "PRIBEZA.App.Auth.Resources.biometrics.svg";
                        break;
                }

                // Skip and the back button both lead to the same cancel path.
                var skipToolbarItem = new CustomToolbarItem()
                {
                    Text = "Skip",
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0
                };
                // The binding path "CancelCommand" is resolved against the BindingContext set
                // above.
                skipToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding(nameof(ViewModel.CancelCommand)));
                ToolbarItems.Add(skipToolbarItem);

                var biometricImage = new CustomSvgCachedImage()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 72,
                    WidthRequest = 72,
                    Source = SvgImageSource.FromResource(LoginImageResourceString),
                    IsVisible = true,
                };

                // The image is removed from the accessibility tree, so screen readers go straight
                // to the title.
                AutomationProperties.SetIsInAccessibleTree(biometricImage, false);

                var biometricSetupTitle = new CustomLabel()
                {
                    Text = "Set up quick login",
                    TextColor = Color.FromHex("#002341"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Title),
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsAccessibilityHeader = true
                };

                // Inserts the chosen option name, so its wording follows the switch above.
                DescriptionLabel1 = new CustomLabel()
                {
                    Text = $"For quicker access to your account next time you login, set up {biometricOption}.",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };

                var descriptionLabel2 = new CustomLabel()
                {
                    Text = "You can change login preferences via Settings in the app.",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(0, 0, 0, 20)
                };

                // CenterAndExpand centres this group vertically within the FillAndExpand top
                // layout.
                var topContentStack = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        biometricImage,
                        biometricSetupTitle,
                        DescriptionLabel1,
                        descriptionLabel2
                    }
                };

                _topContentLayout = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = _topBackgroundColor,
                    Children = { topContentStack }
                };

                // The separator is kept as a field so it stays in the main stack between the two
                // sections.
                _separatorLine = new SeparatorLineComponent
                {
                    Color = Color.FromHex("#BED2D4"),
                    IsEdgeToEdge = true
                };
                // Both bindings use the page itself as source rather than the view model, so the
                // separator tracks this page's padding and safe-area values.
                _separatorLine.SetBinding(SeparatorLineComponent.PagePaddingProperty, new Binding(nameof(PagePadding), BindingMode.OneWay, source: this));
                _separatorLine.SetBinding(SeparatorLineComponent.HasSafeAreaProperty, new Binding(nameof(HasSafeArea), BindingMode.OneWay, source: this));

                // Padding is left unset here; GetPagePadding supplies it.
                _footerLayout = new StackLayout()
                {
                    BackgroundColor = _noticeBackgroundColor,
                    Margin = 0,
                    Spacing = 10
                };


                // The top padding of 18 puts space between the separator and the notice row.
                var noticeIconAgreementLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 18, 0, 0)
                };

                // VerticalOptions.Start keeps the icon level with the heading when the bullet text
                // wraps to several lines.
                var noticeIcon = new SvgCachedImage
                {
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    Source = SvgImageSource.FromResource("PRIBEZA.App.Auth.Resources.important_black.svg"),
                    Margin = new Thickness(0, 10, 10, 10)
                };

                var agreementContentStack = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                // Marked as an accessibility header so screen readers can jump to the list of
                // confirmations.
                var AgreementLabelTitle = new CustomLabel()
                {
                    Text = "By choosing to continue, you confirm that:",
                    TextColor = Color.FromHex("#002341"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Caption),
                    VerticalOptions = LayoutOptions.Center,
                    IsAccessibilityHeader = true,
                    Margin = new Thickness(0, 15, 0, 0)
                };

                // Rows 0 to 2 each hold one bullet and its text. The Auto column sizes to the
                // bullet glyph and the Star column takes the remaining width, so long text wraps
                // beside its bullet. Row 3 has a fixed height of 1 and no children.
                var experimentalLayout = new Grid()
                {
                    RowDefinitions =
                    {
                         new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                         new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                         new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                         new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                    }
                };

                // One Style instance is shared by all three bullet labels; its Text setter
                // supplies the bullet glyph, so those labels need no text of their own.
                var labelStyle = new Style(typeof(CustomLabel))
                {
                    Setters =
                    {
                        new Setter
                        {
                                Property = Label.TextProperty,
                                Value = " • "
                            },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = Color.FromHex("#333333")
                        },
                        new Setter
                        {
                            Property = Label.FontSizeProperty,
                            Value = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium)
                        },
                        new Setter
                        {
                            Property = CustomLabel.MarginProperty,
                            Value = new Thickness(5, 0, 0, 0)
                        }
                    }
                };

                // A single settings object is assigned to all three agreement labels, each read
                // with the "Bulletpoint." prefix.
                var accessibilitySettings = new AccessibilitySettingsItem()
                {
                    PreReadoutText = "Bulletpoint."
                };

                // The visible bullets are hidden from the accessibility tree because the spoken
                // prefix already announces each item.
                var AgreementLabel1LHS = new CustomLabel { Style = labelStyle };
                AutomationProperties.SetIsInAccessibleTree(AgreementLabel1LHS, false);

                // Uses the plural word chosen by the switch.
                AgreementLabel1 = new CustomLabel()
                {
                    Text = $"any {biometricPlural} saved on the device are yours.",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Caption),
                    AccessibilitySettings = accessibilitySettings,
                    Margin = new Thickness(0, 3, 0, 0)
                };

                var AgreementLabel2LHS = new CustomLabel { Style = labelStyle };
                AutomationProperties.SetIsInAccessibleTree(AgreementLabel2LHS, false);

                // Uses the singular word chosen by the switch.
                AgreementLabel2 = new CustomLabel()
                {
                    Text = $"your device passcode is only known by you and you will not allow others to save their {biometricSingular}.",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Caption),
                    AccessibilitySettings = accessibilitySettings,
                    Margin = new Thickness(0, 3, 0, 0)
                };

                var AgreementLabel3LHS = new CustomLabel { Style = labelStyle };
                AutomationProperties.SetIsInAccessibleTree(AgreementLabel3LHS, false);

                // Uses the option name, so it matches the description label above.
                AgreementLabel3 = new CustomLabel()
                {
                    Text = $"your details will be saved on this device to identify you and give you the option of using {biometricOption} to access the PRIBEZA app.",
                    TextColor = Color.FromHex("#333333"),
                    FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Caption),
                    AccessibilitySettings = accessibilitySettings,
                    Margin = new Thickness(0, 3, 0, 0)
                };

                // Supplies the PRIBEZA acronym and its short description from Values.Acronyms, so
                // the readout for this label uses that short description.
                AgreementLabel3.AccessibilitySettings.ReplaceReadoutTextSettings = new List<ReplaceReadoutTextSettingsItem>()
                {
                        new ReplaceReadoutTextSettingsItem(
                        Values.Acronyms["PRIBEZA"].Acronym,
                        Values.Acronyms["PRIBEZA"].ShortDescription)
                };

                // Grid.Children.Add takes column then row, so each bullet sits in column 0 and its
                // text in column 1 of the same row.
                experimentalLayout.Children.Add(AgreementLabel1LHS, 0, 0);
                experimentalLayout.Children.Add(AgreementLabel1, 1, 0);
                experimentalLayout.Children.Add(AgreementLabel2LHS, 0, 1);
                experimentalLayout.Children.Add(AgreementLabel2, 1, 1);
                experimentalLayout.Children.Add(AgreementLabel3LHS, 0, 2);
                experimentalLayout.Children.Add(AgreementLabel3, 1, 2);

                agreementContentStack.Children.Add(AgreementLabelTitle);
                agreementContentStack.Children.Add(experimentalLayout);

                noticeIconAgreementLayout.Children.Add(noticeIcon);
                noticeIconAgreementLayout.Children.Add(agreementContentStack);

                var setupButton = new ButtonComponent()
                {
                    Text = "Set up quick login",
                    Style = ButtonComponent.PrimaryButtonComponentStyle
                };
                // Binds by path string, which is resolved against the view model in the binding
                // context.
                setupButton.SetBinding(ButtonComponent.CommandProperty, nameof(ViewModel.ContinueCommand));

                _footerLayout.Children.Add(noticeIconAgreementLayout);
                _footerLayout.Children.Add(setupButton);

                // Spacing 0 keeps the separator flush against both coloured sections.
                var mainStackLayout = new StackLayout { Spacing = 0 };
                mainStackLayout.Children.Add(_topContentLayout);
                mainStackLayout.Children.Add(_separatorLine);
                mainStackLayout.Children.Add(_footerLayout);

                var scrollViewComponent = new ScrollViewComponent
                {
                    TopBackgroundColor = _topBackgroundColor,
                    BottomBackgroundColor = _noticeBackgroundColor,
                    BodyContent = mainStackLayout
                };

                // The scroll view is wrapped in a plain ContentView before becoming the page
                // content.
                Content = new ContentView()
                {
                    Content = scrollViewComponent
                };

                // Runs after both layouts are assigned, because GetPagePadding in this class
                // dereferences them.
                ApplyPagePadding();
            }
            catch (Exception exception)
            {
                // Any failure during construction is logged and the constructor returns normally,
                // so the page keeps whatever was built before the exception.
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// The type argument is ignored and the PageWithButton padding is always used. For example,
        /// a base padding of (20, 30, 20, 40) gives the top layout (20, 30, 20, 0) and the footer
        /// (20, 0, 20, 40).
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            try
            {
                var basePadding = base.GetPagePadding(PageStyle.PageWithButton);

                // The top layout takes the top inset and the footer takes the bottom inset, so the
                // coloured backgrounds meet at the separator with no gap.
                _topContentLayout.Padding = new Thickness(basePadding.Left, basePadding.Top, basePadding.Right, 0);
                _footerLayout.Padding = new Thickness(basePadding.Left, 0, basePadding.Right, basePadding.Bottom);
            }
            catch (Exception exception)
            {
                // When the layouts were never built, the resulting error is logged here and the
                // zero thickness is still returned.
                ServiceUtilities.Logging.LogError(exception);
            }

            // Returning zero means the page adds no padding of its own beyond the inner layouts'.
            return new Thickness(0);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Running the same command as Skip makes the back button cancel enrolment instead
                // of just navigating.
                ViewModel.CancelCommand.Execute(null);
                // Returning true marks the back press as handled, so Xamarin.Forms does not
                // perform its default back navigation.
                return true;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
                // If the command throws, returning false leaves the back press to the default
                // handling.
                return false;
            }
        }

        /// <summary>
        /// Left empty, so this page adds no behaviour when the base reports an attempt to dismiss
        /// the modal.
        /// </summary>
        internal override void OnAttemptToDismissModal()
        {
        }
    }
}
