/*
 * Two resource rent account kinds, values 0 and 1, tagged "17" and "18".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Accounts
{
    public enum ResourceRentAccountsOrder
    {
        [Description("17")]
        PetroleumResourceRentTax,
        [Description("18")]
        MineralResourceRentTax
    }
}
