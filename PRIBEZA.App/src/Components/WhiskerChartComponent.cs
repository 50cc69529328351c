/*
 * Draws a bar for an average range and a narrow marker for a value inside an AbsoluteLayout, with
 * a bound title above and two text lines below. Any change to AverageMin, AverageMax, Value or
 * ChartText calls UpdateChart, which recomputes the proportional bounds and both labels. Text is
 * bound directly to the title, so changing it does not redraw the chart. The constructor builds
 * the layout once and then calls UpdateChart, so the default values are drawn before any property
 * is set.
 */
using PRIBEZA.App.Components.Base;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// Compares a value with an average range: a bar for the range and a marker for the value,
    /// on a scale that fits both, with the figures written underneath.
    /// </summary>
    public class WhiskerChartComponent : BaseComponent
    {
        /// <summary>
        /// This is the height of the chart row; the bar and the marker fill it because their height
        /// proportion is 1.
        /// </summary>
        private const double BAR_HEIGHT = 12;

        public static readonly BindableProperty AverageMinProperty =
            BindableProperty.Create(nameof(AverageMin), typeof(double), typeof(WhiskerChartComponent), 0d, propertyChanged: OnChartChanged);

        public static readonly BindableProperty AverageMaxProperty =
            BindableProperty.Create(nameof(AverageMax), typeof(double), typeof(WhiskerChartComponent), 0d, propertyChanged: OnChartChanged);

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(WhiskerChartComponent), 0d, propertyChanged: OnChartChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(WhiskerChartComponent), null);

        public static readonly BindableProperty ChartTextProperty =
            BindableProperty.Create(nameof(ChartText), typeof(string), typeof(WhiskerChartComponent), null, propertyChanged: OnChartChanged);

        private readonly AbsoluteLayout _chart = new AbsoluteLayout { HeightRequest = BAR_HEIGHT };
        private readonly BoxView _rangeBar = new BoxView { Color = Color.FromHex("#BED2D4") };
        private readonly BoxView _valueMarker = new BoxView { Color = Color.FromHex("#002341") };
        private readonly Label _rangeLabel = new Label { FontSize = 12, TextColor = Color.FromHex("#333333") };
        private readonly Label _valueLabel = new Label { FontSize = 12, TextColor = Color.FromHex("#002341") };

        public WhiskerChartComponent()
        {
            var title = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#002341") };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            _chart.Children.Add(_rangeBar);
            _chart.Children.Add(_valueMarker);

            Content = new StackLayout { Spacing = 6, Children = { title, _chart, _rangeLabel, _valueLabel } };
            UpdateChart();
        }

        public double AverageMin
        {
            get => (double)GetValue(AverageMinProperty);
            set => SetValue(AverageMinProperty, value);
        }

        public double AverageMax
        {
            get => (double)GetValue(AverageMaxProperty);
            set => SetValue(AverageMaxProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The name of the range, such as "Industry Average".
        /// </summary>
        public string ChartText
        {
            get => (string)GetValue(ChartTextProperty);
            set => SetValue(ChartTextProperty, value);
        }

        private static void OnChartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((WhiskerChartComponent)bindable).UpdateChart();
        }

        /// <summary>
        /// The scale runs from zero to the larger of the range top and the value, so both fit.
        /// </summary>
        private void UpdateChart()
        {
            // The scale is never below 1, so it cannot divide by zero when all values are zero.
            // For example, AverageMax 40 and Value 50 give a scale of 50.
            var scale = System.Math.Max(System.Math.Max(AverageMax, Value), 1);

            AbsoluteLayout.SetLayoutFlags(_rangeBar, AbsoluteLayoutFlags.All);
            // The X and width values are proportions of the chart. With AverageMin 20, AverageMax
            // 40 and a scale of 50, both are 0.4. A negative minimum or an inverted range is
            // clamped to zero.
            AbsoluteLayout.SetLayoutBounds(_rangeBar, new Rectangle(System.Math.Max(AverageMin, 0) / scale, 0, System.Math.Max(AverageMax - AverageMin, 0) / scale, 1));
            AbsoluteLayout.SetLayoutFlags(_valueMarker, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);
            // Only X and height are proportional, so the marker is 3 absolute units wide and its X
            // proportion is Value divided by the scale; for example, 50 / 50 gives 1.
            AbsoluteLayout.SetLayoutBounds(_valueMarker, new Rectangle(System.Math.Max(Value, 0) / scale, 0, 3, 1));

            // The 0.## format shows at most two decimals and drops trailing zeros, so 12.5 prints
            // as 12.5, 12 as 12, and 3.456 as 3.46.
            _rangeLabel.Text = $"{ChartText}: {AverageMin:0.##} to {AverageMax:0.##}";
            _valueLabel.Text = $"Yours: {Value:0.##}";
        }
    }
}
