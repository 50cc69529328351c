using PRIBEZA.App.Models.Actions;
using static PRIBEZA.App.Models.Services.GetAccountListSummary3ResponseModel;

namespace PRIBEZA.App.Managers.Payments
{
    /// <summary>
    /// Display text for the accounts that payments and lodgments belong to.
    /// </summary>
    public static class AccountSummaryExtensions
    {
        /// <summary>
        /// The account's type description followed by the account holder's name, e.g.
        /// Activity statement "EXAMPLE PTY LTD", the name in quotes unless encloseInQuotes is
        /// false. Without a holder name it is the type description alone; a type the codes table
        /// lacks shows its code.
        /// </summary>
        public static string GetAccountName(this AccountSummaryDetailModel account, CodesTable accountTypes, bool encloseInQuotes = true)
        {
            var typeDescription = accountTypes?.Get(account.ClientAccountTypeCode) ?? account.ClientAccountTypeCode;

            if (string.IsNullOrWhiteSpace(account.UnstructuredFullName))
            {
                return typeDescription;
            }

            var holderName = encloseInQuotes ? $"\"{account.UnstructuredFullName}\"" : account.UnstructuredFullName;
            return $"{typeDescription} {holderName}";
        }
    }
}
