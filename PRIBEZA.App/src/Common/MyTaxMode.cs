/*
 * Enum of three modes, Lodge, Prepare and Resume, each described by its own name.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum MyTaxMode
    {
        [Description("Lodge")]
        Lodge,

        [Description("Prepare")]
        Prepare,

        [Description("Resume")]
        Resume,
    }
}
