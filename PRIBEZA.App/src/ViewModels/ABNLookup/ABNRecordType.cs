/*
 * Current or historical record kinds; Current is zero and thus the default.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.ABNLookup
{
    public enum ABNRecordType
    {
        [Description("Current details")]
        Current,
        [Description("Historical details")]
        Historical
    }
}
