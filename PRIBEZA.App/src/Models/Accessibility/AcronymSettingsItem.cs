namespace PRIBEZA.App.Models.Accessibility
{
    /// <summary>
    /// Reads the known acronyms either letter by letter (short) or as their full names (long).
    /// </summary>
    public class AcronymSettingsItem
    {
        /// <summary>
        /// The acronyms that have a full name to read.
        /// </summary>
        public const string KNOWN_ACRONYMS = "PRIBEZA,ABN,ABR,ACN,GST";

        /// <summary>
        /// Reads acronyms in their long form.
        /// </summary>
        public AcronymSettingsItem() : this(AcronymReadoutTypes.LongDescription)
        {
        }

        public AcronymSettingsItem(AcronymReadoutTypes readoutType)
        {
            ReadoutType = readoutType;
        }

        public AcronymReadoutTypes ReadoutType { get; set; }
    }
}
