/*
 * Provides a bindable list row that shows a label. Its alignment, font family, size and attributes
 * each raise a change notification, but only when they actually change. The font family and size
 * start from the theme defaults. The row also holds delegates for deleting and tapping, which its
 * owner sets.
 */
using PRIBEZA.App.Configuration;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.ListItems
{
    public class LabelListItemViewModel : ListItemViewModel
    {
        private TextAlignment _horizontalAlignment;
        /// <summary>
        /// The theme values are read once, when the item is created. Later theme changes do not
        /// update existing rows.
        /// </summary>
        private string _fontFamily = Theme.FontFamily;
        private double _fontSize = Theme.FontSizeBody;
        private FontAttributes _fontAttributes;

        public TextAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                // The setters for HorizontalAlignment, FontFamily, FontSize and FontAttributes all
                // skip the notification when the value is unchanged.
                if (value != _horizontalAlignment)
                {
                    _horizontalAlignment = value;
                    TriggerPropertyChanged(nameof(HorizontalAlignment));
                }
            }
        }        
        /// <summary>
        /// Text is a plain auto-property and raises no notification, so it has to be set before the
        /// row is bound.
        /// </summary>
        public string Text { get; set; }
        public string FontFamily
        {
            get => _fontFamily;
            set
            {
                if (value != _fontFamily)
                {
                    _fontFamily = value;
                    TriggerPropertyChanged(nameof(FontFamily));
                }
            }
        }
        public double FontSize
        {
            get => _fontSize;
            set
            {
                if (value != _fontSize)
                {
                    _fontSize = value;
                    TriggerPropertyChanged(nameof(FontSize));
                }
            }
        }
        public FontAttributes FontAttributes
        {
            get => _fontAttributes;
            set
            {
                if (value != _fontAttributes)
                {
                    _fontAttributes = value;
                    TriggerPropertyChanged(nameof(FontAttributes));
                }
            }
        }        
        public string DeleteIcon { get; set; }
        public System.Action DeleteHandler { get; set; }
        public System.Action Tapped { get; set; }
    }
}
