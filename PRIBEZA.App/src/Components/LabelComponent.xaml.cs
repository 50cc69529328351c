/*
 * Exposes label-style settings (text, colour, font attributes, size and both alignments) as
 * bindable properties on a content view whose layout comes from compiled XAML. Each property reads
 * and writes through the BindableObject value store, so callers can set or bind it like a built-in
 * Label property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelComponent : ContentView
    {
        /// <summary>
        /// Declared TwoWay, so a binding on Text also pushes values set on the component back to
        /// its source. The default is null.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LabelComponent), default(string), BindingMode.TwoWay);
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Color.Default leaves the colour unset, so the normal default colour applies.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(LabelComponent), Color.Default, BindingMode.TwoWay);
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(LabelComponent), default(FontAttributes), BindingMode.TwoWay);
        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// The default of -1.0 follows the Xamarin.Forms convention for an unset font size. It is
        /// not a real size.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(LabelComponent), -1.0, BindingMode.TwoWay);
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(LabelComponent), default(TextAlignment), BindingMode.TwoWay);
        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// Horizontal alignment defaults to default(TextAlignment), which is Start. Vertical
        /// alignment defaults to Center instead.
        /// </summary>
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(LabelComponent), TextAlignment.Center, BindingMode.TwoWay);
        public TextAlignment VerticalTextAlignment
        {
            get { return (TextAlignment)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }

        public LabelComponent()
        {
            // Loads the XAML that the XamlCompilation attribute compiled. Children declared there
            // don't exist until this runs.
            InitializeComponent();
        }
    }
}
