using PRIBEZA.App.Common;
using PRIBEZA.App.Utilities;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Accessibility
{
    /// <summary>
    /// How a screen reader reads a piece of text: acronyms read short or long, digits spelt out
    /// one by one, and whole phrases replaced by a spoken form.
    /// </summary>
    public class AccessibilitySettingsItem
    {
        /// <summary>
        /// How acronyms are read; null leaves them as written.
        /// </summary>
        public AcronymSettingsItem AcronymSettings { get; set; }

        /// <summary>
        /// When set, every character is read on its own, as for identifiers.
        /// </summary>
        public SpelloutDigitSettingsItem SpelloutDigitSettings { get; set; }

        /// <summary>
        /// Phrases read in another form.
        /// </summary>
        public List<ReplaceReadoutTextSettingsItem> ReplaceReadoutTextSettings { get; set; }

        /// <summary>
        /// True when the text is announced as a heading.
        /// </summary>
        public bool IsHeader { get; set; }

        /// <summary>
        /// Settings that read acronyms in their long form.
        /// </summary>
        public static AccessibilitySettingsItem DefaultAcronymSettingsInstance()
        {
            return new AccessibilitySettingsItem
            {
                AcronymSettings = new AcronymSettingsItem(AcronymReadoutTypes.LongDescription)
            };
        }

        /// <summary>
        /// The text as the screen reader should read it: replacements first, then acronyms, then
        /// spelling out.
        /// </summary>
        public string GetReadoutText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (ReplaceReadoutTextSettings != null)
            {
                foreach (var replacement in ReplaceReadoutTextSettings)
                {
                    if (!string.IsNullOrEmpty(replacement.Text))
                    {
                        text = text.Replace(replacement.Text, replacement.GetReadoutReplacement());
                    }
                }
            }

            if (AcronymSettings != null)
            {
                text = AcronymSettings.ReadoutType == AcronymReadoutTypes.ShortDescription
                    ? AccessibilityUtilities.TransformAccessibilityText(text)
                    : AccessibilityUtilities.FormatAccessibility(text, TextToSpeechFormat.AcronymLongDescription, AcronymSettingsItem.KNOWN_ACRONYMS);
            }

            if (SpelloutDigitSettings != null)
            {
                text = AccessibilityUtilities.FormatAccessibility(text, TextToSpeechFormat.AcronymSimple);
            }

            return text;
        }
    }
}
