/*
 * Three identity strength levels with display text; declared order gives Basic 0, Standard 1,
 * Strong 2.
 */
using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Common
{
    #region Internal Enums
    internal enum IdentityStrengthType
    {
        [Description("Basic")]
        Basic,

        [Description("Standard")]
        Standard,

        [Description("Strong")]
        Strong
    }
    #endregion
}
