/*
 * Wraps a standard Button and a small caption label in a vertical stack and exposes them to pages
 * through its own bindable properties. The constructor binds each inner view property to the
 * matching component property, with the component as the binding source. Values set or bound on
 * the component therefore flow down to the button and label without code that copies them. The
 * component itself only declares the properties and does this wiring once.
 */
using PRIBEZA.App.Components.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// The app's button, styled by the button component styles, with an optional line of text
    /// under it and a hint for screen readers.
    /// </summary>
    public class ButtonComponent : BaseComponent
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonComponent), null);

        /// <summary>
        /// When no command is set, the inner button has none and a tap does nothing.
        /// CommandParameter reaches the command's CanExecute and Execute through the inner button's
        /// own binding.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ButtonComponent), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ButtonComponent), null);

        /// <summary>
        /// Color.Default leaves the inner button's own text colour in effect until a value is set.
        /// BorderColor below works the same way.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ButtonComponent), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ButtonComponent), Color.Default);

        /// <summary>
        /// A hint read by screen readers after the button text, such as where it opens.
        /// </summary>
        public static readonly BindableProperty HelpTextProperty =
            BindableProperty.Create(nameof(HelpText), typeof(string), typeof(ButtonComponent), null);

        /// <summary>
        /// Text shown under the button; hidden when empty.
        /// </summary>
        public static readonly BindableProperty BottomTextProperty =
            BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ButtonComponent), null);

        public ButtonComponent()
        {
            // The border width and corner radius are fixed here and no component property exposes
            // them.
            var button = new Button { BorderWidth = 1, CornerRadius = 4 };
            button.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
            button.SetBinding(Button.CommandProperty, new Binding(nameof(Command), source: this));
            button.SetBinding(Button.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
            button.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
            button.SetBinding(Button.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            // The background, IsEnabled and screen reader name come from properties the component
            // inherits rather than declares. Disabling the component disables the inner button,
            // and its screen reader name is BaseComponent's AccessibilityText.
            button.SetBinding(BackgroundColorProperty, new Binding(nameof(BackgroundColor), source: this));
            button.SetBinding(Button.IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            button.SetBinding(AutomationProperties.HelpTextProperty, new Binding(nameof(HelpText), source: this));
            button.SetBinding(AutomationProperties.NameProperty, new Binding(nameof(AccessibilityText), source: this));

            var bottomLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#333333") };
            bottomLabel.SetBinding(Label.TextProperty, new Binding(nameof(BottomText), source: this));
            // The label's visibility is derived from BottomText through the converter rather than
            // from a separate flag, so it follows the text as it changes.
            bottomLabel.SetBinding(IsVisibleProperty, new Binding(nameof(BottomText), source: this, converter: new Converters.NotNullOrWhiteSpaceConverter()));

            Content = new StackLayout { Spacing = 8, Children = { button, bottomLabel } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public string HelpText
        {
            get => (string)GetValue(HelpTextProperty);
            set => SetValue(HelpTextProperty, value);
        }

        public string BottomText
        {
            get => (string)GetValue(BottomTextProperty);
            set => SetValue(BottomTextProperty, value);
        }
    }
}
