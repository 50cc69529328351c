/*
 * Enum of payment intervals with display texts. There is no placeholder member, so Weekly, at 0,
 * is the value of an unset field.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum PaymentInterval
    {
        [Description("Weekly")]
        Weekly,

        [Description("Fortnightly")]
        Fortnightly,

        [Description("Monthly")]
        Monthly,

        [Description("Quarterly")]
        Quarterly
    }
}
