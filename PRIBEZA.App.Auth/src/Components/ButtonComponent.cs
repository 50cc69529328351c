/*
 * Wraps a CustomButton and a caption label in a vertical stack and exposes them through bindable
 * properties whose change callbacks push each new value straight onto the inner control. The
 * constructor builds both controls before any property can be set, since every callback
 * dereferences _button or _bottomLabel. The two ready-made styles set only the colour properties,
 * and the spoken name and help text go to the inner button rather than to the container.
 */
using System.Windows.Input;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Components
{
    /// <summary>
    /// A full-width button with an optional line of text below it (for example "Opens via
    /// browser"); HelpText is what a screen reader says for that line.
    /// </summary>
    internal class ButtonComponent : BaseComponent
    {
        #region Bindable Properties
        internal static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonComponent), propertyChanged: (bindable, oldValue, newValue) => ((ButtonComponent)bindable)._button.Text = (string)newValue);

        internal static readonly BindableProperty BottomTextProperty = BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ButtonComponent), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var component = (ButtonComponent)bindable;
            component._bottomLabel.Text = (string)newValue;
            // An empty or whitespace-only caption hides the label, so a BottomText of "  " leaves
            // no caption and no 5-unit gap under the button.
            component._bottomLabel.IsVisible = !string.IsNullOrWhiteSpace((string)newValue);
        });

        /// <summary>
        /// The help text goes on the inner button, so a screen reader speaks it when the button has
        /// focus; the caption label is kept out of the accessible tree.
        /// </summary>
        internal static readonly BindableProperty HelpTextProperty = BindableProperty.Create(nameof(HelpText), typeof(string), typeof(ButtonComponent), propertyChanged: (bindable, oldValue, newValue) => AutomationProperties.SetHelpText(((ButtonComponent)bindable)._button, (string)newValue));

        internal static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ButtonComponent), propertyChanged: (bindable, oldValue, newValue) => ((ButtonComponent)bindable)._button.Command = (ICommand)newValue);

        /// <summary>
        /// Change callbacks run only when the value changes, so while a colour stays Color.Default
        /// the inner button keeps its own default look.
        /// </summary>
        internal static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(ButtonComponent), Color.Default, propertyChanged: (bindable, oldValue, newValue) => ((ButtonComponent)bindable)._button.BackgroundColor = (Color)newValue);

        internal static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(ButtonComponent), Color.Default, propertyChanged: (bindable, oldValue, newValue) => ((ButtonComponent)bindable)._button.TextColor = (Color)newValue);

        internal static readonly BindableProperty ButtonBorderColorProperty = BindableProperty.Create(nameof(ButtonBorderColor), typeof(Color), typeof(ButtonComponent), Color.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var button = ((ButtonComponent)bindable)._button;
            button.BorderColor = (Color)newValue;
            // The border gets width only when a colour is given: setting #BED2D4 gives width 1,
            // and setting Color.Default again gives width 0, so no border line is drawn.
            button.BorderWidth = (Color)newValue == Color.Default ? 0 : 1;
        });
        #endregion

        #region Styles
        /// <summary>
        /// Teal button with white text.
        /// </summary>
        internal static Style PrimaryButtonComponentStyle => new Style(typeof(ButtonComponent))
        {
            Setters =
            {
                new Setter { Property = ButtonColorProperty, Value = Color.FromHex("#0E8387") },
                new Setter { Property = ButtonTextColorProperty, Value = Color.White }
            }
        };

        /// <summary>
        /// White button with teal text and a light border.
        /// </summary>
        internal static Style SecondaryButtonComponentStyle => new Style(typeof(ButtonComponent))
        {
            Setters =
            {
                new Setter { Property = ButtonColorProperty, Value = Color.White },
                new Setter { Property = ButtonTextColorProperty, Value = Color.FromHex("#0E8387") },
                new Setter { Property = ButtonBorderColorProperty, Value = Color.FromHex("#BED2D4") }
            }
        };
        #endregion

        #region Fields
        /// <summary>
        /// Created once in the constructor and never replaced; every property callback writes to
        /// these two controls.
        /// </summary>
        private readonly CustomButton _button;
        private readonly CustomLabel _bottomLabel;
        #endregion

        #region Constructor
        internal ButtonComponent()
        {
            _button = new CustomButton
            {
                CornerRadius = 4,
                HeightRequest = 48,
                FontAttributes = FontAttributes.Bold
            };

            _bottomLabel = new CustomLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Caption),
                IsVisible = false
            };
            // Kept out of the accessible tree so the caption is not a separate element for the
            // screen reader; HelpText on the button is its spoken form.
            AutomationProperties.SetIsInAccessibleTree(_bottomLabel, false);

            // Spacing 5 separates the button from the caption; while the caption is hidden it
            // takes no space.
            Content = new StackLayout
            {
                Spacing = 5,
                Children = { _button, _bottomLabel }
            };
        }
        #endregion

        #region Properties
        internal string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        internal string BottomText
        {
            get => (string)GetValue(BottomTextProperty);
            set => SetValue(BottomTextProperty, value);
        }

        internal string HelpText
        {
            get => (string)GetValue(HelpTextProperty);
            set => SetValue(HelpTextProperty, value);
        }

        internal ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        internal Color ButtonColor
        {
            get => (Color)GetValue(ButtonColorProperty);
            set => SetValue(ButtonColorProperty, value);
        }

        internal Color ButtonTextColor
        {
            get => (Color)GetValue(ButtonTextColorProperty);
            set => SetValue(ButtonTextColorProperty, value);
        }

        internal Color ButtonBorderColor
        {
            get => (Color)GetValue(ButtonBorderColorProperty);
            set => SetValue(ButtonBorderColorProperty, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The button itself carries the spoken name.
        /// </summary>
        protected override void OnAccessibilityTextChanged(string accessibilityText)
        {
            // Replaces the base behaviour, which would name the ContentView, so that focus lands
            // on the button itself with this name.
            AutomationProperties.SetName(_button, accessibilityText);
        }
        #endregion
    }
}
