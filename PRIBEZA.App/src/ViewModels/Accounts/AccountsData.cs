using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.ViewModels.Accounts
{
    /// <summary>
    /// The accounts to show: the tax accounts, then each other group that holds accounts, with
    /// the message shown above it.
    /// </summary>
    public class AccountsData
    {
        public List<AccountItem> Accounts { get; set; }

        /// <summary>
        /// The other groups in the order they were added.
        /// </summary>
        public List<(AccountType Type, string Message, List<AccountItem> Accounts)> Groups { get; } = new List<(AccountType, string, List<AccountItem>)>();

        /// <summary>
        /// Adds a group; a group with no accounts is left out.
        /// </summary>
        public void AddData(AccountType type, string message, List<AccountItem> accounts)
        {
            if (accounts != null && accounts.Any())
            {
                Groups.Add((type, message, accounts));
            }
        }
    }
}
