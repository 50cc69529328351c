/*
 * Holds one acronym and its two readouts. AcronymSettingsItem picks between them by its
 * ReadoutType, or overrides them through its description list.
 */
namespace PRIBEZA.App.Auth.Models.Accessibility
{
    /// <summary>
    /// An acronym with its short (spelled) and long (expanded) readouts.
    /// </summary>
    internal class AcronymItem
    {
        #region Constructor
        /// <summary>
        /// Stores the values as given. Nothing is checked, so any of them may be null.
        /// </summary>
        internal AcronymItem(string acronym, string shortDescription, string longDescription)
        {
            Acronym = acronym;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
        }
        #endregion

        #region Properties
        internal string Acronym { get; set; }

        internal string ShortDescription { get; set; }

        internal string LongDescription { get; set; }
        #endregion
    }
}
