/*
 * Attribute carrying human-readable display text for enum members, such as the authentication,
 * biometric and endpoint enums.
 */
using System;

namespace PRIBEZA.App.Auth.Attributes
{
    internal class DescriptionAttribute : Attribute
    {
        #region Constructor
        internal DescriptionAttribute(string descriptionText)
        {
            DescriptionText = descriptionText;
        }
        #endregion

        #region Properties
        internal string DescriptionText { get; set; }
        #endregion
    }
}
