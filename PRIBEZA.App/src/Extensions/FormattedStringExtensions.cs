using Xamarin.Forms;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Turns plain text into label text with a given size and colour.
    /// </summary>
    public static class FormattedStringExtensions
    {
        /// <summary>
        /// The text as one span; the size and colour are left to the label when not given.
        /// </summary>
        public static FormattedString ToFormattedString(this string text, double fontSize = -1, Color? textColor = null)
        {
            var span = new Span { Text = text };

            if (fontSize > 0)
            {
                span.FontSize = fontSize;
            }

            if (textColor.HasValue)
            {
                span.TextColor = textColor.Value;
            }

            return new FormattedString { Spans = { span } };
        }
    }
}
