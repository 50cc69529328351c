/*
 * Builds a vertical stack of a label, a Picker and the base's error label, and links the Picker to
 * this component's properties by bindings sourced on the component. ItemsSource, Title and
 * IsEnabled flow down one way. SelectedItem flows both ways, so a choice made in the Picker
 * reaches any page binding to SelectedItem, and a value set by the page shows in the Picker.
 */
using PRIBEZA.App.Components.Base;
using System.Collections;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A drop-down list with a label above it and its error text below while invalid.
    /// </summary>
    public class PickerComponent : BaseUserInputComponent
    {
        /// <summary>
        /// Typed as IList, the type the inner Picker's ItemsSource takes, so the binding passes the
        /// list straight through with no conversion.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerComponent), null);

        /// <summary>
        /// Two-way by default, so outer bindings get the user's choice without naming a mode; typed
        /// object because the items can be of any type.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerComponent), null, BindingMode.TwoWay);

        /// <summary>
        /// The prompt shown while nothing is selected.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(PickerComponent), null);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(FormattedString), typeof(PickerComponent), null);

        public PickerComponent()
        {
            var label = new Label { TextColor = Color.FromHex("#002341") };
            label.SetBinding(Label.FormattedTextProperty, new Binding(nameof(LabelText), source: this));

            var picker = new Picker();
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectedItem), BindingMode.TwoWay, source: this));
            picker.SetBinding(Picker.TitleProperty, new Binding(nameof(Title), source: this));
            picker.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            // The property named here is SelectedItem, which holds this field's value, where the
            // text components pass Text.
            InitialiseInputFieldAccessibility(picker, nameof(SelectedItem));

            Content = new StackLayout { Spacing = 4, Children = { label, picker, CreateErrorLabel() } };
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The label above the field.
        /// </summary>
        public FormattedString LabelText
        {
            get => (FormattedString)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }
    }
}
