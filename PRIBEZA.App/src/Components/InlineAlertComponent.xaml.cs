using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineAlertComponent : BaseComponent
    {
        #region Bindable Properties

        public static readonly BindableProperty LevelColorProperty =
            BindableProperty.Create("LevelColor", typeof(Color), typeof(InlineAlertComponent),
                null, BindingMode.OneWay);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create("ImageSource", typeof(string), typeof(InlineAlertComponent),
                null, BindingMode.OneWay);

        public static readonly BindableProperty DescriptionTextColorProperty =
            BindableProperty.Create("DescriptionTextColor", typeof(Color), typeof(InlineAlertComponent),
                Color.FromHex("#333333"),
                BindingMode.OneWay);

        /// <summary>
        /// Setting Message is the usual way to fill the component, because its change handler
        /// applies the title, description and level style.
        /// </summary>
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create("Message", typeof(Message), typeof(InlineAlertComponent),
                null, BindingMode.TwoWay,
                propertyChanged: MessagePropertyChanged);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(InlineAlertComponent),
                string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create("Description", typeof(FormattedString), typeof(InlineAlertComponent),
                new FormattedString(),
                BindingMode.TwoWay);

        #endregion

        #region Constructors

        /// <inheritdoc />
        /// <summary>
        /// The InlineAlertComponent XAML constructor
        /// </summary>
        public InlineAlertComponent()
        {
            // InitializeComponent must run first, because InitialiseAccessibility uses the named
            // elements it creates.
            InitializeComponent();
            InitialiseAccessibility();
        }

        /// <inheritdoc />
        /// <summary>
        /// Constructor of InlineAlertComponent that takes a title, description and alertType and passes them to the updateAlertContent method
        /// </summary>
        /// <param name="title">The title of the alert message</param>
        /// <param name="description">The information within the alert message</param>
        /// <param name="alertLevel">The type of alert message</param>
        public InlineAlertComponent(string title, FormattedString description, AlertLevel alertLevel)
            : this()
        {
            // Chaining to this() builds and configures the visual tree before the content is
            // applied.
            UpdateAlertContent(this, title, description, alertLevel);
        }

        private void InitialiseAccessibility()
        {
            // Only the outer frame stays in the accessibility tree, so a screen reader announces
            // one combined label instead of reading each child separately.
            AutomationProperties.SetIsInAccessibleTree(this, false);

            AutomationProperties.SetIsInAccessibleTree(OuterLayout, true);
            AutomationProperties.SetIsInAccessibleTree(InnerLayout, false);
            AutomationProperties.SetIsInAccessibleTree(AlertLevelColor, false);
            AutomationProperties.SetIsInAccessibleTree(AlertImage, false);
            AutomationProperties.SetIsInAccessibleTree(AlertTitle, false);
            AutomationProperties.SetIsInAccessibleTree(AlertDescription, false);

            // The child labels take their AccessibilitySettings from this component, so a setting
            // applied once reaches both labels.
            AlertTitle.SetBinding(CustomLabel.AccessibilitySettingsProperty, nameof(AccessibilitySettings));
            AlertDescription.SetBinding(CustomLabel.AccessibilitySettingsProperty, nameof(AccessibilitySettings));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                // Changes to AccessibilitySettings or AccessibilityText alter what the combined
                // label should say, so the name is recomputed here.
                if (propertyName == AccessibilitySettingsProperty.PropertyName ||
                    propertyName == AccessibilityTextProperty.PropertyName)
                {
                    // The spoken name is rebuilt only once a Message is set. A non-null
                    // AccessibilityText replaces the title and description text, e.g. "Error.
                    // Custom text" rather than "Error. Title. Description".
                    if (Message != null)
                    {
                        AutomationProperties.SetName(OuterLayout,
                            $"{Message.AlertLevel}. {AccessibilityText ?? AlertTitle.AccessibilityText + ". " + AlertDescription.AccessibilityText}");
                    }
                }

                // Child identifiers are derived from the component's AutomationId, e.g. "Login"
                // gives "Login_TitleLabel", "Login_DescriptionLabel" and "Login_Image".
                if (propertyName == AutomationIdProperty.PropertyName)
                {
                    AlertTitle.AutomationId = AutomationId + "_TitleLabel";
                    AlertDescription.AutomationId = AutomationId + "_DescriptionLabel";
                    AlertImage.AutomationId = AutomationId + "_Image";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failing property change does not
                // break the screen.
                Logging.LogError(ex, false);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Use to display the level color of the inline alert container
        /// </summary>
        public Color LevelColor
        {
            get => (Color)GetValue(LevelColorProperty);
            set => SetValue(LevelColorProperty, value);
        }

        /// <summary>
        /// Use to display the image source to be displayed in this inline alert
        /// </summary>
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// Use to display the description text color for the inline alert component
        /// </summary>
        public Color DescriptionTextColor
        {
            get => (Color)GetValue(DescriptionTextColorProperty);
            set => SetValue(DescriptionTextColorProperty, value);
        }

        /// <summary>
        /// Use to Display the message to be displayed in this inline alert component
        /// </summary>
        public Message Message
        {
            get => (Message)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        private static void MessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is InlineAlertComponent inlineAlert)) return;
            // A null or non-Message value is ignored, and the previous title, description and
            // style stay shown.
            if (!(newValue is Message message)) return;

            // The description is converted with the "Small" font size and the same #333333 colour
            // used as the default DescriptionTextColor.
            inlineAlert.UpdateAlertContent(
                inlineAlert,
                message.Title,
                message.Description.ToFormattedString(ResourceUtilities.GetResourceValue<double>("Small"),
                    Color.FromHex("#333333")),
                message.AlertLevel);
        }

        /// <summary>
        /// Used to display the title for the inline alert component
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            // The setter is private, so Title changes only through UpdateAlertContent, either from
            // the constructor or from a new Message.
            private set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Use to display the description for the inline alert component
        /// </summary>
        public FormattedString Description
        {
            get => (FormattedString)GetValue(DescriptionProperty);
            // Like Title, Description is set only through UpdateAlertContent.
            private set => SetValue(DescriptionProperty, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Use to return the style corresponding to the alert levels for an inline alert component
        /// </summary>
        /// <param name="alertLevel">The alert level of the inline alert component</param>
        /// <returns>If an alert level is found the corresponding style will be returned, otherwise the Default Inline Alert Style will be returned</returns>
        private static Style GetAlertLevelStyle(AlertLevel alertLevel)
        {
            switch (alertLevel)
            {
                case AlertLevel.Information:
                    return ResourceUtilities.GetResourceValue<Style>("InformationInlineAlertStyle");

                case AlertLevel.Success:
                    return ResourceUtilities.GetResourceValue<Style>("SuccessInlineAlertStyle");

                case AlertLevel.Error:
                    return ResourceUtilities.GetResourceValue<Style>("ErrorInlineAlertStyle");

                // Any alert level without its own case uses the default inline alert style.
                default:
                    return ResourceUtilities.GetResourceValue<Style>("DefaultInlineAlertStyle");
            }
        }

        /// <summary>
        /// Use to update the Inline Alert component with the text provided
        /// </summary>
        /// <param name="inlineAlertComponent">The InlineAlertComponent</param>
        /// <param name="title">The title of the alert as a string</param>
        /// <param name="description">The description of the alert as a formatted string</param>
        /// <param name="alertLevel">The type of Alert displayed</param>
        private void UpdateAlertContent(InlineAlertComponent inlineAlertComponent, string title,
            FormattedString description, AlertLevel alertLevel)
        {
            try
            {
                Title = title;
                Description = description;

                // A Style set by the consumer is kept. The level style is applied only when no
                // Style exists, so a later message with a different level keeps the style already
                // assigned.
                if (inlineAlertComponent.Style == null)
                {
                    inlineAlertComponent.Style = GetAlertLevelStyle(alertLevel);
                }

                // Each part falls back to the raw title or description when the child label has no
                // AccessibilityText.
                AutomationProperties.SetName(inlineAlertComponent.OuterLayout,
                    $"{alertLevel}. {inlineAlertComponent.AlertTitle.AccessibilityText ?? title} {inlineAlertComponent.AlertDescription.AccessibilityText ?? description}");
            }
            catch (Exception ex)
            {
                Logging.LogError(ex, false);
            }
        }

        #endregion
    }
}
