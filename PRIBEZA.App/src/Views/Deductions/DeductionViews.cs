using PRIBEZA.App.Converters;
using PRIBEZA.App.Views.Deductions.UploadFlow.Templates;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions
{
    /// <summary>
    /// Builds the plain parts the myDeductions record pages share: bound labels, form fields with
    /// their error text, and the list of a view model's ListItems.
    /// </summary>
    public static class DeductionViews
    {
        /// <summary>
        /// A label showing the bound text.
        /// </summary>
        public static Label BoundLabel(string path, FontAttributes fontAttributes = FontAttributes.None)
        {
            var label = new Label { FontAttributes = fontAttributes };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// A titled control bound to a ValidatableObject field, with the field's error text shown
        /// while it is invalid.
        /// </summary>
        public static View Field(string title, View control, string field)
        {
            var error = new Label { TextColor = Color.FromHex("C20430") };
            error.SetBinding(Label.TextProperty, $"{field}.ErrorText");
            error.SetBinding(VisualElement.IsVisibleProperty, $"{field}.IsValid", converter: new NotConverter());
            return new StackLayout { Spacing = 2, Children = { new Label { Text = title }, control, error } };
        }

        /// <summary>
        /// A text entry for a ValidatableObject field.
        /// </summary>
        public static View EntryField(string title, string field, Keyboard keyboard = null)
        {
            var entry = new Entry { Placeholder = title, Keyboard = keyboard ?? Keyboard.Default };
            entry.SetBinding(Entry.TextProperty, $"{field}.Value");
            return Field(title, entry, field);
        }

        /// <summary>
        /// A date picker for a ValidatableObject date field.
        /// </summary>
        public static View DateField(string title, string field)
        {
            var picker = new DatePicker();
            picker.SetBinding(DatePicker.DateProperty, $"{field}.Value");
            return Field(title, picker, field);
        }

        /// <summary>
        /// A switch with its text, bound to a bool.
        /// </summary>
        public static View SwitchRow(string title, string path)
        {
            var toggle = new Switch();
            toggle.SetBinding(Switch.IsToggledProperty, path);
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = title, HorizontalOptions = LayoutOptions.FillAndExpand }, toggle } };
        }

        /// <summary>
        /// A button running the bound command.
        /// </summary>
        public static Button CommandButton(string text, string commandPath)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        /// <summary>
        /// The bound ListItems below the given header views; tapping a row runs its Tapped action.
        /// </summary>
        public static View ListItemsContent(params View[] headerViews)
        {
            var layout = new StackLayout { Padding = new Thickness(16) };
            foreach (var view in headerViews)
            {
                layout.Children.Add(view);
            }

            var list = new CollectionView { ItemTemplate = new UploadListItemDataTemplateSelector(), SelectionMode = SelectionMode.None };
            list.SetBinding(ItemsView.ItemsSourceProperty, "ListItems");
            layout.Children.Add(list);
            return layout;
        }

        /// <summary>
        /// The views one under another in a scrolling page body.
        /// </summary>
        public static View FormContent(params View[] views)
        {
            var layout = new StackLayout { Padding = new Thickness(16), Spacing = 12 };
            foreach (var view in views)
            {
                layout.Children.Add(view);
            }

            return new ScrollView { Content = layout };
        }
    }
}
