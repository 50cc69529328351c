/*
 * Supplies the accounts screens' texts as fixed English strings from expression-bodied properties,
 * so every read returns the same literal and nothing here depends on the device language.
 */
namespace PRIBEZA.App.Resources
{
    /// <summary>
    /// Texts of the accounts screens.
    /// </summary>
    public static class AppResources
    {
        public static string AccountsTabTitle => "Accounts";

        /// <summary>
        /// This and the following messages each say which amounts are kept apart from the other
        /// accounts, one kind of amount per message.
        /// </summary>
        public static string CriticalResponse_AccountsMessage => "Amounts for critical response accounts are held separately from your tax accounts.";

        public static string SG_AccountsMessage => "Super guarantee charges are held in their own accounts.";

        public static string Excise_AccountsMessage => "Excise duty and excise grants are held in their own accounts.";

        public static string ResourceRent_AccountsMessage => "Petroleum and mineral resource rent taxes are held in their own accounts.";

        public static string OverpaidSuperAccounts_AccountsMessage => "Overpaid super contributions are held in their own accounts.";

        public static string Loan_AccountsMessage => "Study and training loans are repaid through their own accounts.";
    }
}
