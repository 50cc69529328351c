using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using SQLite;

namespace PRIBEZA.App.Data
{
    /// <summary>
    /// The database upgrades Version runs: each is a static method taking the connection and
    /// returning whether it succeeded, marked with the versions it upgrades from and to.
    /// </summary>
    public static class UpgradeScripts
    {
        /// <summary>
        /// Brings a version 12 user database (one with no stamp that Version recognises by its
        /// tables) to the current layout: the tables and columns it lacks are added from the row
        /// classes, and myDeductions is to tell its user what changed.
        /// </summary>
        [Upgrade(SQLiteDatabaseType.UserDataDatabase, 12, 13)]
        public static Task<bool> UserDataDatabase12(SQLiteConnection connection)
        {
            DbAccessor.CreateUserTables(connection);
            Settings.DisplayNonDeductibleExpensesMessage = Settings.DisplayIncompleteManagingTaxAffairsMessage = true;
            Settings.DisplayDeductionSubType15UpgradeMessage = Settings.DisplayWorkRelatedUniformUpgradeMessage = true;
            return Task.FromResult(true);
        }
    }
}
