using PRIBEZA.App.Common;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Models.Accessibility
{
    /// <summary>
    /// A phrase that the screen reader reads as other words.
    /// </summary>
    public class ReplaceReadoutTextSettingsItem
    {
        /// <summary>
        /// The replacement can itself be read in a given format, such as currency.
        /// </summary>
        public ReplaceReadoutTextSettingsItem(string text, string replacement, TextToSpeechFormat? replacementFormat = null)
        {
            Text = text;
            Replacement = replacement;
            ReplacementFormat = replacementFormat;
        }

        public string Text { get; }

        public string Replacement { get; }

        public TextToSpeechFormat? ReplacementFormat { get; }

        /// <summary>
        /// The replacement as it is read.
        /// </summary>
        public string GetReadoutReplacement()
        {
            return ReplacementFormat.HasValue
                ? AccessibilityUtilities.FormatAccessibility(Replacement, ReplacementFormat.Value)
                : Replacement;
        }
    }
}
