/*
 * Excise account kinds tagged with numeric Description strings. Each integer value comes from
 * declaration order, so ExciseInfringement is 5 while its string reads "86".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Accounts
{
    public enum ExciseAccountsOrder
    {
        [Description("55")]
        ExciseDuty,
        [Description("65")]
        ExciseGrants,
        [Description("69")]
        ExciseEquivalentGoods,
        [Description("87")]
        ExciseCustomsDemandA,
        [Description("88")]
        ExciseCustomsDemandB,
        [Description("86")]
        ExciseInfringement
    }
}
