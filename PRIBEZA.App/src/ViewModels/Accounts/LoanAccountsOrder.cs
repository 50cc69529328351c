/*
 * Loan account kinds whose values follow declaration order, not their numeric strings: HELP is 0
 * with "70", and VSL is 1 with "590".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Accounts
{
    public enum LoanAccountsOrder
    {
        [Description("70")]
        HELP,
        [Description("590")]
        VSL,
        [Description("75")]
        SFSS,
        [Description("523")]
        TSL,
        [Description("516")]
        SSL,
        [Description("521")]
        ABSTUDY
    }
}
