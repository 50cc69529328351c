/*
 * Builds a fixed vertical stack of a label, a multi-line editor and the base's error label. Each
 * inner control is tied to this component's bindable properties by bindings whose source is the
 * component itself. Pages set Text, LabelText and TitleFontAttributes on the component, and the
 * bindings carry them down to the inner views. Text also flows back up as the user types, so no
 * value is ever copied by hand.
 */
using PRIBEZA.App.Components.Base;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A multi-line text field with a label above it and its error text below while invalid.
    /// </summary>
    public class EditorComponent : BaseUserInputComponent
    {
        /// <summary>
        /// Two-way by default, so a page binding to Text gets the typed text back without naming a
        /// mode.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EditorComponent), null, BindingMode.TwoWay);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(FormattedString), typeof(EditorComponent), null);

        public static readonly BindableProperty TitleFontAttributesProperty =
            BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), typeof(EditorComponent), FontAttributes.None);

        public EditorComponent()
        {
            // The label colour is fixed here; only its formatted text and font attributes follow
            // the component.
            var label = new Label { TextColor = Color.FromHex("#002341") };
            label.SetBinding(Label.FormattedTextProperty, new Binding(nameof(LabelText), source: this));
            label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(TitleFontAttributes), source: this));

            var editor = new Editor { VerticalOptions = LayoutOptions.FillAndExpand };
            // The inner binding is two-way as well, so edits reach TextProperty and from there any
            // outer binding on the component.
            editor.SetBinding(Editor.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // Disabling the component also disables the editor, because the editor's IsEnabled
            // mirrors the component's.
            editor.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            InitialiseInputFieldAccessibility(editor, nameof(Text));

            Content = new StackLayout { Spacing = 4, Children = { label, editor, CreateErrorLabel() } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The label above the field.
        /// </summary>
        public FormattedString LabelText
        {
            get => (FormattedString)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public FontAttributes TitleFontAttributes
        {
            get => (FontAttributes)GetValue(TitleFontAttributesProperty);
            set => SetValue(TitleFontAttributesProperty, value);
        }
    }
}
