using System.Collections.Generic;

namespace PRIBEZA.App.Auth.Models.Accessibility
{
    /// <summary>
    /// Which acronyms are replaced and how they are read.
    /// </summary>
    internal class AcronymSettingsItem
    {
        /// <summary>
        /// Acronyms never replaced.
        /// </summary>
        internal List<string> ExclusiveAcronymList { get; set; }

        /// <summary>
        /// When set, only these acronyms are replaced.
        /// </summary>
        internal List<string> InclusiveAcronymList { get; set; }

        /// <summary>
        /// Acronyms read with these descriptions instead of the known ones.
        /// </summary>
        internal List<AcronymItem> OverrideAcronymDescriptionList { get; set; }

        /// <summary>
        /// Whether known acronyms are read by their short or long description.
        /// </summary>
        internal AcronymReadoutTypes ReadoutType { get; set; }

        /// <summary>
        /// Whether an unknown capital word is read letter by letter.
        /// </summary>
        internal bool ConvertAnyCapitalWordAsAcronym { get; set; }
    }
}
