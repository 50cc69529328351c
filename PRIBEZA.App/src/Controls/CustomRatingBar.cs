/*
 * Builds five tappable star labels in a horizontal row and keeps their text in step with
 * SelectedStarValue. A tap writes the bindable property, whose change callback redraws every star,
 * and the two-way binding carries the new value back to the bound source.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// A row of five stars. Tapping a star selects that many; the selected stars are filled.
    /// </summary>
    public class CustomRatingBar : StackLayout
    {
        private const int STAR_COUNT = 5;
        private const string SELECTED_STAR = "\u2605";
        private const string UNSELECTED_STAR = "\u2606";

        public static readonly BindableProperty SelectedStarValueProperty =
            BindableProperty.Create(nameof(SelectedStarValue), typeof(int), typeof(CustomRatingBar), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomRatingBar)bindable).UpdateStars());

        public CustomRatingBar()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;

            for (var star = 1; star <= STAR_COUNT; star++)
            {
                // Copies the loop counter so each tap command keeps its own star number; capturing
                // star itself would leave every command seeing its final value of 6.
                var value = star;
                var label = new Label
                {
                    FontSize = 32,
                    TextColor = Color.FromHex("#0E8387"),
                    AutomationId = $"RatingStar{value}"
                };
                // The tap only sets the property; the propertyChanged callback then calls
                // UpdateStars, so taps and bindings share one redraw path.
                label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedStarValue = value) });
                AutomationProperties.SetName(label, $"{value} star");
                Children.Add(label);
            }

            // Needed for the first draw, since the default value 0 never raises propertyChanged
            // and the labels would otherwise have no text.
            UpdateStars();
        }

        /// <summary>
        /// The number of selected stars, from 0 to 5.
        /// </summary>
        public int SelectedStarValue
        {
            get => (int)GetValue(SelectedStarValueProperty);
            set => SetValue(SelectedStarValueProperty, value);
        }

        private void UpdateStars()
        {
            // A star at index i is filled when i < SelectedStarValue: with 3, indexes 0 to 2 are
            // filled and 3 to 4 empty; values above 5 fill all, 0 or less fill none.
            for (var index = 0; index < Children.Count; index++)
            {
                ((Label)Children[index]).Text = index < SelectedStarValue ? SELECTED_STAR : UNSELECTED_STAR;
            }
        }
    }
}
