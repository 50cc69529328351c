/*
 * Rebuilds a row of buttons from ItemsSource and recolours them whenever SelectedSegmentIndex
 * changes. Each button's command writes its index back through the two-way property, which
 * triggers the recolour, and then runs SelectedSegmentCommand with that index. Buttons are rebuilt
 * only when ItemsSource is replaced by another object; changing the contents of the same
 * collection raises no property change here.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Controls.SegmentedControl
{
    /// <summary>
    /// A row of segment buttons, one per item. Tapping a segment selects it and runs
    /// SelectedSegmentCommand with its index.
    /// </summary>
    public class CustomSegmentedControl : StackLayout
    {
        /// <summary>
        /// The two colours swap roles: a selected button takes SelectedColor as background and
        /// UnselectedColor as text, an unselected one the reverse, and every border uses
        /// SelectedColor.
        /// </summary>
        private static readonly Color SelectedColor = Color.FromHex("#0E8387");
        private static readonly Color UnselectedColor = Color.FromHex("#FFFFFF");

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CustomSegmentedControl), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomSegmentedControl)bindable).CreateSegments());

        public static readonly BindableProperty SelectedSegmentIndexProperty =
            BindableProperty.Create(nameof(SelectedSegmentIndex), typeof(int), typeof(CustomSegmentedControl), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomSegmentedControl)bindable).UpdateSegments());

        public static readonly BindableProperty SelectedSegmentCommandProperty =
            BindableProperty.Create(nameof(SelectedSegmentCommand), typeof(ICommand), typeof(CustomSegmentedControl), null);

        public CustomSegmentedControl()
        {
            Orientation = StackOrientation.Horizontal;
            // Zero spacing lets the bordered buttons sit edge to edge as one strip.
            Spacing = 0;
        }

        /// <summary>
        /// The segment titles.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedSegmentIndex
        {
            get => (int)GetValue(SelectedSegmentIndexProperty);
            set => SetValue(SelectedSegmentIndexProperty, value);
        }

        public ICommand SelectedSegmentCommand
        {
            get => (ICommand)GetValue(SelectedSegmentCommandProperty);
            set => SetValue(SelectedSegmentCommandProperty, value);
        }

        private void CreateSegments()
        {
            // Old buttons go first, so setting ItemsSource to null leaves an empty row.
            Children.Clear();

            if (ItemsSource == null)
            {
                return;
            }

            var index = 0;
            foreach (var item in ItemsSource)
            {
                // A fresh copy of the counter for the closure; the post-increment gives the first
                // item 0, the second 1, and so on.
                var segmentIndex = index++;
                Children.Add(new Button
                {
                    Text = item?.ToString(),
                    BorderColor = SelectedColor,
                    BorderWidth = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Command = new Command(() =>
                    {
                        // Setting the index before running the command recolours the buttons
                        // first; tapping the already selected segment raises no property change
                        // but still runs the command.
                        SelectedSegmentIndex = segmentIndex;
                        SelectedSegmentCommand?.Execute(segmentIndex);
                    })
                });
            }

            // Needed because the new buttons start uncoloured and SelectedSegmentIndex may not
            // change; an index outside the items leaves every button unselected.
            UpdateSegments();
        }

        private void UpdateSegments()
        {
            for (var index = 0; index < Children.Count; index++)
            {
                // The cast holds because CreateSegments adds only buttons; any other child added
                // to the layout would throw InvalidCastException here.
                var button = (Button)Children[index];
                var isSelected = index == SelectedSegmentIndex;
                button.BackgroundColor = isSelected ? SelectedColor : UnselectedColor;
                button.TextColor = isSelected ? UnselectedColor : SelectedColor;
            }
        }
    }
}
