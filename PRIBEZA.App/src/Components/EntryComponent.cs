/*
 * Wraps a single-line Entry between two SVG images inside a bordered Frame, with the base's error
 * label below. Every look-and-feel setting is forwarded through bindings whose source is the
 * component itself. Typed text flows both ways between the inner Entry and Text, while colours,
 * error styling and image sources and sizes flow one way down to the inner views. One helper
 * builds the images for both sides, so left and right behave alike, and each side's visibility is
 * derived from its own source property.
 */
using PRIBEZA.App.Components.Base;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A one-line text field in a bordered box with optional images on either side, and its error
    /// text below while invalid. The entry styles set its colours and images per visual state.
    /// </summary>
    public class EntryComponent : BaseUserInputComponent
    {
        /// <summary>
        /// Two-way by default, so an outer binding receives what the user types without naming a
        /// mode.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryComponent), null, BindingMode.TwoWay);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EntryComponent), Color.FromHex("#333333"));

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryComponent), Color.FromHex("#BED2D4"));

        /// <summary>
        /// The default comes from ERROR_COLOR, which this class inherits; the property lets a style
        /// or page replace it for one instance.
        /// </summary>
        public static readonly BindableProperty ErrorTextColorProperty =
            BindableProperty.Create(nameof(ErrorTextColor), typeof(Color), typeof(EntryComponent), ERROR_COLOR);

        public static readonly BindableProperty ErrorFontSizeProperty =
            BindableProperty.Create(nameof(ErrorFontSize), typeof(double), typeof(EntryComponent), 12d);

        /// <summary>
        /// Null by default, so an image side only appears once a page or style gives it a source.
        /// </summary>
        public static readonly BindableProperty LeftImageSourceProperty =
            BindableProperty.Create(nameof(LeftImageSource), typeof(string), typeof(EntryComponent), null);

        /// <summary>
        /// Sizes are in device-independent units; 20 by 20 applies whenever a page sets only the
        /// source.
        /// </summary>
        public static readonly BindableProperty LeftImageHeightRequestProperty =
            BindableProperty.Create(nameof(LeftImageHeightRequest), typeof(double), typeof(EntryComponent), 20d);

        public static readonly BindableProperty LeftImageWidthRequestProperty =
            BindableProperty.Create(nameof(LeftImageWidthRequest), typeof(double), typeof(EntryComponent), 20d);

        public static readonly BindableProperty RightImageSourceProperty =
            BindableProperty.Create(nameof(RightImageSource), typeof(string), typeof(EntryComponent), null);

        public static readonly BindableProperty RightImageHeightRequestProperty =
            BindableProperty.Create(nameof(RightImageHeightRequest), typeof(double), typeof(EntryComponent), 20d);

        public static readonly BindableProperty RightImageWidthRequestProperty =
            BindableProperty.Create(nameof(RightImageWidthRequest), typeof(double), typeof(EntryComponent), 20d);

        public EntryComponent()
        {
            // FillAndExpand lets the entry take whatever width the two images leave in the
            // horizontal stack.
            var entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            // Binding the inner IsEnabled to the component's own means disabling the component
            // also blocks typing.
            entry.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            InitialiseInputFieldAccessibility(entry, nameof(Text));

            // A padding of 10 on the left and right only keeps the images and text off the border;
            // with the shadow off, the bound border colour is the only outline.
            var box = new Frame
            {
                Padding = new Thickness(10, 0),
                HasShadow = false,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        CreateImage(nameof(LeftImageSource), nameof(LeftImageHeightRequest), nameof(LeftImageWidthRequest)),
                        entry,
                        CreateImage(nameof(RightImageSource), nameof(RightImageHeightRequest), nameof(RightImageWidthRequest))
                    }
                }
            };
            // The border colour is bound rather than set once, so any later change to BorderColor,
            // from a style or a page, recolours the Frame.
            box.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));

            // The error label is styled after it is created, so ErrorTextColor and ErrorFontSize
            // take over from whatever colour and size it started with.
            var errorLabel = CreateErrorLabel();
            errorLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(ErrorTextColor), source: this));
            errorLabel.SetBinding(Label.FontSizeProperty, new Binding(nameof(ErrorFontSize), source: this));

            Content = new StackLayout { Spacing = 4, Children = { box, errorLabel } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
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

        public Color ErrorTextColor
        {
            get => (Color)GetValue(ErrorTextColorProperty);
            set => SetValue(ErrorTextColorProperty, value);
        }

        public double ErrorFontSize
        {
            get => (double)GetValue(ErrorFontSizeProperty);
            set => SetValue(ErrorFontSizeProperty, value);
        }

        public string LeftImageSource
        {
            get => (string)GetValue(LeftImageSourceProperty);
            set => SetValue(LeftImageSourceProperty, value);
        }

        public double LeftImageHeightRequest
        {
            get => (double)GetValue(LeftImageHeightRequestProperty);
            set => SetValue(LeftImageHeightRequestProperty, value);
        }

        public double LeftImageWidthRequest
        {
            get => (double)GetValue(LeftImageWidthRequestProperty);
            set => SetValue(LeftImageWidthRequestProperty, value);
        }

        public string RightImageSource
        {
            get => (string)GetValue(RightImageSourceProperty);
            set => SetValue(RightImageSourceProperty, value);
        }

        public double RightImageHeightRequest
        {
            get => (double)GetValue(RightImageHeightRequestProperty);
            set => SetValue(RightImageHeightRequestProperty, value);
        }

        public double RightImageWidthRequest
        {
            get => (double)GetValue(RightImageWidthRequestProperty);
            set => SetValue(RightImageWidthRequestProperty, value);
        }

        /// <summary>
        /// An image bound to the given source and size properties, hidden while it has no source.
        /// </summary>
        private View CreateImage(string sourceProperty, string heightProperty, string widthProperty)
        {
            // Centred vertically so the image lines up with the middle of the entry's text row.
            var image = new SvgCachedImage { VerticalOptions = LayoutOptions.Center };
            image.SetBinding(SvgCachedImage.SourceProperty, new Binding(sourceProperty, source: this));
            image.SetBinding(HeightRequestProperty, new Binding(heightProperty, source: this));
            image.SetBinding(WidthRequestProperty, new Binding(widthProperty, source: this));
            // Visibility is derived from the same source property through the converter. There is
            // no separate visibility property per side, and setting or clearing the source alone
            // decides it.
            image.SetBinding(IsVisibleProperty, new Binding(sourceProperty, source: this, converter: new Converters.NotNullOrWhiteSpaceConverter()));
            return image;
        }
    }
}
