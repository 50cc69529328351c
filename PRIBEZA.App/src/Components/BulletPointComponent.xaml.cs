/*
 * Renders a bullet-point row with bindable Text, FormattedText and TextColor properties, and
 * exposes the whole row to assistive technology as one element. The constructor loads the XAML and
 * then sets up accessibility. From then on, property-change handling rebuilds the container's
 * spoken name and forwards the AutomationId to the label. Errors in that handling are logged, not
 * thrown.
 */
using PRIBEZA.App.Extensions;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletPointComponent : Base.BaseComponent
    {
        public static BindableProperty TextProperty = BindableProperty.Create(//NO_I18N
           nameof(Text), typeof(string), typeof(BulletPointComponent), null);

        public static BindableProperty FormattedTextProperty = BindableProperty.Create(//NO_I18N
           nameof(FormattedText), typeof(FormattedString), typeof(BulletPointComponent), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(//NO_I18N
            propertyName: nameof(TextColor), returnType: typeof(Color), declaringType: typeof(EntryComponent), defaultValue: Color.FromHex("333333"));
        public BulletPointComponent()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it uses the XAML-created container and
            // label.
            InitialiseAccessibility();
        }

        void InitialiseAccessibility()
        {
            AutomationProperties.SetIsInAccessibleTree(BulletPointContainer, true);
            DescriptionLabel.SetBinding(Controls.CustomLabel.AccessibilitySettingsProperty, nameof(AccessibilitySettings));

            // Hides the children so a screen reader reads only the container's combined name, not
            // the label a second time.
            BulletPointContainer.SetChildrenAccessibilityTree(false);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public FormattedString FormattedText
        {
            get { return (FormattedString)GetValue(FormattedTextProperty); }
            set { SetValue(FormattedTextProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                // The spoken name is rebuilt whenever the text or the accessibility settings
                // change, so it follows the latest content.
                if (propertyName == FormattedTextProperty.PropertyName
                    || propertyName == TextProperty.PropertyName
                    || propertyName == AccessibilitySettingsProperty.PropertyName)
                {
                    // For example, if the label reports "Bring ID", the container is announced as
                    // "Bullet point. Bring ID".
                    AccessibilityText = "Bullet point. " + DescriptionLabel.AccessibilityText;
                    AutomationProperties.SetName(BulletPointContainer, AccessibilityText);
                }

                if (propertyName == AutomationIdProperty.PropertyName)
                {
                    // Passes the id on so automated tests can find the inner label.
                    DescriptionLabel.AutomationId = AutomationId;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed update leaves the previous
                // name in place.
                Logging.LogError(ex, false);
            }
        }
    }
}
