using System.Collections.Generic;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ViewModels.Accounts;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Accounts
{
    /// <summary>
    /// The accounts grouped by type, each group under its heading, each account a card drawn by
    /// the page's AccountCardTemplate.
    /// </summary>
    public class AccountsList : StackLayout
    {
        public bool HasAccounts { get; set; }

        /// <summary>
        /// Shows the tax accounts, then each other group with its message.
        /// </summary>
        public void DisplayData(AccountsData data)
        {
            Children.Clear();
            AddGroup(AccountType.Tax, null, data.Accounts);
            foreach (var group in data.Groups)
            {
                AddGroup(group.Type, group.Message, group.Accounts);
            }
        }

        private void AddGroup(AccountType type, string message, List<AccountItem> accounts)
        {
            Children.Add(new Label { Text = type.GetDescription(), FontAttributes = FontAttributes.Bold });
            if (message != null)
            {
                Children.Add(new Label { Text = message });
            }

            var cards = new StackLayout();
            cards.SetDynamicResource(BindableLayout.ItemTemplateProperty, "AccountCardTemplate");
            BindableLayout.SetItemsSource(cards, accounts);
            Children.Add(cards);
        }
    }
}
