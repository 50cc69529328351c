/*
 * Adds a bindable SelectedIndex, default 0 and two-way, kept equal to Position: setting it moves
 * the carousel, and swiping updates it.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A carousel whose SelectedIndex follows the shown item both ways.
    /// </summary>
    public class CarouselViewComponent : CarouselView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselViewComponent), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewComponent)bindable).Position = (int)newValue);

        public CarouselViewComponent()
        {
            // When a swipe sets SelectedIndex, its callback writes the same value back to
            // Position. That raises no further change, so the loop stops there.
            PositionChanged += (sender, e) => SelectedIndex = e.CurrentPosition;
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
    }
}
