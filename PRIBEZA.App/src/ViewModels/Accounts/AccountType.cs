/*
 * Account groupings, each tagged with an all-capitals Description label; Tax is zero and the
 * default.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Accounts
{
    public enum AccountType
    {
        [Description("TAX ACCOUNTS")]
        Tax,
        [Description("CRITICAL RESPONSE ACCOUNT")]
        CriticalResponse,
        [Description("SUPER GUARANTEE ACCOUNTS")]
        SuperGuarantee,
        [Description("EXCISE ACCOUNTS")]
        Excise,
        [Description("RESOURCE RENT TAX ACCOUNTS")]
        ResourceRent,
        [Description("OVERPAID SUPER ACCOUNTS")]
        OverpaidSuper,
        /// <summary>
        /// Loan is the last of seven members, value 6.
        /// </summary>
        [Description("LOAN ACCOUNTS")]
        Loan
    }
}
