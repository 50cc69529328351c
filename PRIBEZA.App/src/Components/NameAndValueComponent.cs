/*
 * Stacks two CustomLabels two units apart, a name above a bold value. Each label is driven from
 * this component's bindable properties through bindings whose source is the component itself.
 * Text, colour and font size can be set separately for each label, but font attributes only for
 * the name. The component's AccessibilitySettings are passed to the value label and not to the
 * name label.
 */
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.Controls;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A name with its value underneath, such as "Balance" and an amount.
    /// </summary>
    public class NameAndValueComponent : BaseComponent
    {
        public static readonly BindableProperty NameTextProperty =
            BindableProperty.Create(nameof(NameText), typeof(string), typeof(NameAndValueComponent), null);

        public static readonly BindableProperty ValueTextProperty =
            BindableProperty.Create(nameof(ValueText), typeof(string), typeof(NameAndValueComponent), null);

        /// <summary>
        /// The name and value have different default colours and sizes, 14 against 16, so the value
        /// stands out without any setting.
        /// </summary>
        public static readonly BindableProperty NameTextColorProperty =
            BindableProperty.Create(nameof(NameTextColor), typeof(Color), typeof(NameAndValueComponent), Color.FromHex("#333333"));

        public static readonly BindableProperty ValueTextColorProperty =
            BindableProperty.Create(nameof(ValueTextColor), typeof(Color), typeof(NameAndValueComponent), Color.FromHex("#002341"));

        public static readonly BindableProperty NameFontSizeProperty =
            BindableProperty.Create(nameof(NameFontSize), typeof(double), typeof(NameAndValueComponent), 14d);

        public static readonly BindableProperty ValueFontSizeProperty =
            BindableProperty.Create(nameof(ValueFontSize), typeof(double), typeof(NameAndValueComponent), 16d);

        public static readonly BindableProperty NameFontAttributesProperty =
            BindableProperty.Create(nameof(NameFontAttributes), typeof(FontAttributes), typeof(NameAndValueComponent), FontAttributes.None);

        public NameAndValueComponent()
        {
            var nameLabel = new CustomLabel();
            nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(NameText), source: this));
            nameLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(NameTextColor), source: this));
            nameLabel.SetBinding(Label.FontSizeProperty, new Binding(nameof(NameFontSize), source: this));
            nameLabel.SetBinding(Label.FontAttributesProperty, new Binding(nameof(NameFontAttributes), source: this));

            // Bold is set once here and no property overrides it, so a page cannot unbold the
            // value; NameFontAttributes has no counterpart for this label.
            var valueLabel = new CustomLabel { FontAttributes = FontAttributes.Bold };
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(ValueText), source: this));
            valueLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(ValueTextColor), source: this));
            valueLabel.SetBinding(Label.FontSizeProperty, new Binding(nameof(ValueFontSize), source: this));
            // The binding hands the component's AccessibilitySettings object straight through, so
            // replacing it on the component later updates the label as well.
            valueLabel.SetBinding(CustomLabel.AccessibilitySettingsProperty, new Binding(nameof(AccessibilitySettings), source: this));

            // A spacing of 2 keeps the name and value close enough to read as one item.
            Content = new StackLayout { Spacing = 2, Children = { nameLabel, valueLabel } };
        }

        public string NameText
        {
            get => (string)GetValue(NameTextProperty);
            set => SetValue(NameTextProperty, value);
        }

        public string ValueText
        {
            get => (string)GetValue(ValueTextProperty);
            set => SetValue(ValueTextProperty, value);
        }

        public Color NameTextColor
        {
            get => (Color)GetValue(NameTextColorProperty);
            set => SetValue(NameTextColorProperty, value);
        }

        public Color ValueTextColor
        {
            get => (Color)GetValue(ValueTextColorProperty);
            set => SetValue(ValueTextColorProperty, value);
        }

        public double NameFontSize
        {
            get => (double)GetValue(NameFontSizeProperty);
            set => SetValue(NameFontSizeProperty, value);
        }

        public double ValueFontSize
        {
            get => (double)GetValue(ValueFontSizeProperty);
            set => SetValue(ValueFontSizeProperty, value);
        }

        public FontAttributes NameFontAttributes
        {
            get => (FontAttributes)GetValue(NameFontAttributesProperty);
            set => SetValue(NameFontAttributesProperty, value);
        }
    }
}
