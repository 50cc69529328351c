using System;

namespace PRIBEZA.App.Auth.Models.Accessibility
{
    /// <summary>
    /// A text, or a pattern, and what is read in its place.
    /// </summary>
    internal class ReplaceReadoutTextSettingsItem
    {
        #region Constructor
        internal ReplaceReadoutTextSettingsItem(string searchText, string readoutText)
        {
            SearchText = searchText;
            ReadoutText = readoutText;
        }
        #endregion

        #region Properties
        internal string SearchText { get; set; }

        internal string ReadoutText { get; set; }

        /// <summary>
        /// When set, each match of this pattern is replaced instead of SearchText.
        /// </summary>
        internal string RegexPattern { get; set; }

        /// <summary>
        /// When set, gives the readout for each match.
        /// </summary>
        internal Func<string, string> GetReadoutText { get; set; }
        #endregion
    }
}
