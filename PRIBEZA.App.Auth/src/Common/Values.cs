using System;
using System.Collections.Generic;
using System.Net.Http;
using PRIBEZA.App.Auth.Models.Accessibility;
using AccessibilityModel = PRIBEZA.App.Auth.Models.Accessibility;

namespace PRIBEZA.App.Auth.Common
{
    #region Common
    /// <summary>
    /// Holds fixed values shared across the app; the members are static, so every caller sees the
    /// same instances.
    /// </summary>
    static class Values
    {
        #region Defaults
        /// <summary>
        /// Default value assigned to the application model.
        /// </summary>
        internal static string RedirectUrl { get { return "atogovau://IDP/Complete"; } }

        /// <summary>
        /// Default accessibility settings for the application build.
        /// </summary>
        internal static AccessibilitySettingsItem ReplacePribezaTextItem
        {
            get
            {
                // Throws KeyNotFoundException if the "PRIBEZA" entry is removed from Acronyms, so
                // that entry must stay.
                var acronym = Acronyms["PRIBEZA"];

                // A new list is built on every get, so changes a caller makes to the returned item
                // never reach later callers.
                return new AccessibilitySettingsItem
                {
                    ReplaceReadoutTextSettings = new List<ReplaceReadoutTextSettingsItem>
                    {
                        new ReplaceReadoutTextSettingsItem(acronym.Acronym, acronym.ShortDescription),
                        new ReplaceReadoutTextSettingsItem("myGovID", "myGov I D"),
                        new ReplaceReadoutTextSettingsItem("Digital ID", "Digital I D"),
                        new ReplaceReadoutTextSettingsItem("myGov.", "myGov")
                    }
                };
            }
        }

        /// <summary>
        /// This is a mutable static field, so any change to it is seen by every later read of
        /// ReplacePribezaTextItem.
        /// </summary>
        internal static Dictionary<String, AccessibilityModel.AcronymItem> Acronyms = new Dictionary<String, AccessibilityModel.AcronymItem>
        {
            {
                "PRIBEZA", new AccessibilityModel.AcronymItem(
                    acronym: "PRIBEZA",
                    shortDescription: "A T O",
                    longDescription: "Federal Revenue Agency"
                )
            }
        };
        #endregion
    }
    #endregion
}
