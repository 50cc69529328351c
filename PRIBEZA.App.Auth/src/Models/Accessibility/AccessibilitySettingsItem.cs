using System.Collections.Generic;

namespace PRIBEZA.App.Auth.Models.Accessibility
{
    /// <summary>
    /// How a text is rewritten before a screen reader reads it.
    /// </summary>
    internal class AccessibilitySettingsItem
    {
        /// <summary>
        /// How acronyms are read, or null to leave them.
        /// </summary>
        internal AcronymSettingsItem AcronymSettings { get; set; }

        /// <summary>
        /// Texts replaced by their readout, in order, or null.
        /// </summary>
        internal List<ReplaceReadoutTextSettingsItem> ReplaceReadoutTextSettings { get; set; }

        /// <summary>
        /// How long numbers are spelled out, or null to leave them.
        /// </summary>
        internal SpelloutDigitSettingsItem SpelloutDigitSettings { get; set; }

        /// <summary>
        /// Read before the text.
        /// </summary>
        internal string PreReadoutText { get; set; }

        /// <summary>
        /// Read after the text.
        /// </summary>
        internal string PostReadoutText { get; set; }
    }
}
