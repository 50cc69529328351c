/*
 * Tests check how the user database is stamped with a version, upgraded from an older layout, and
 * used to store help content, all on SQLite files in a temp folder.
 * DeductionsTestServices.Register swaps in fresh services and an empty database, and disposing it
 * at the end of each using scope restores the previous ones. The "Database" collection stops xUnit
 * from running these classes in parallel, since they share the static DbAccessor connections and
 * Settings flags.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.HelpContent;
using PRIBEZA.App.Tests.App.Deductions;
using SQLite;
using Xunit;
using Version = PRIBEZA.App.Data.Version;

namespace PRIBEZA.App.Tests.App.Data
{
    [Collection("Database")]
    public class DatabaseVersionTests
    {
        /// <summary>
        /// Whether myDeductions is to show each of its notices of what an upgrade changed.
        /// </summary>
        private static bool[] UpgradeNotices => new[] { Settings.DisplayNonDeductibleExpensesMessage, Settings.DisplayIncompleteManagingTaxAffairsMessage, Settings.DisplayDeductionSubType15UpgradeMessage, Settings.DisplayWorkRelatedUniformUpgradeMessage };

        [Fact]
        public void NewUserDatabaseIsStampedCurrent_HoldsTheThreeClientTypes_AndHasNoUpgradeNotices()
        {
            using var services = DeductionsTestServices.Register();
            DbAccessor.InitialiseUserDatabases();
            var database = DbAccessor.GetUserDatabaseConnection();

            // A database created from scratch already carries the supported version, so it needs
            // no upgrade.
            Assert.Equal(Version.GetSupportedDatabaseVersion().Version, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
            Assert.False(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));
            // The new database is seeded with client types 1, 2 and 3; sorting makes the check
            // ignore row order.
            Assert.Equal(new[] { 1, 2, 3 }, new ClientTypeDatabase().GetClientTypes().Select(x => x.PK).OrderBy(x => x));
            Assert.All(UpgradeNotices, Assert.False);
        }

        [Fact]
        public async Task OlderUserDatabaseIsFoundAndUpgradedToTheCurrentLayout_WithItsUpgradeNotices()
        {
            using var services = DeductionsTestServices.Register();
            // A new TestSQLite points at a new folder, so this path is a file that doesn't exist
            // yet, separate from the one registered by the services; the connection creates it.
            var path = new TestSQLite().UserDatabasePath;
            using (var database = new SQLiteConnection(path))
            {
                // The only table has no ClaimAmount column, and the next assert expects the file
                // to be read as version 12.
                database.Execute("CREATE TABLE GeneralExpenseModel (_id varchar(36) PRIMARY KEY, Date bigint, VehicleId varchar(36))");

                Assert.Equal(12, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
                Assert.True(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));

                // A successful upgrade adds ClaimAmount to GeneralExpenseModel, creates TripModel
                // and switches on all four upgrade notices, as the asserts below show.
                Assert.True(await database.Upgrade(false, SQLiteDatabaseType.UserDataDatabase));

                Assert.Equal(Version.GetSupportedDatabaseVersion().Version, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
                Assert.False(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));
                Assert.Contains(database.GetTableInfo("GeneralExpenseModel"), c => c.Name == "ClaimAmount");
                Assert.NotEmpty(database.GetTableInfo("TripModel"));
                Assert.All(UpgradeNotices, Assert.True);
            }
        }

        [Fact]
        public void HelpContentIsSavedPerScreenAndCleared()
        {
            // Only the database is swapped here; the other registered services are left as they
            // are.
            TestSQLite.Register();
            var helpContent = new HelpContentDatabase();
            helpContent.InsertOrUpdate(new HelpContentModel { ScreenName = "Configuration", Value = "{}" });

            var saved = helpContent.GetContentModelForScreen("Configuration");
            // Saving the loaded row again updates it in place, so the screen keeps one row whose
            // value is the second JSON text.
            saved.Value = "{\"v\":2}";
            helpContent.InsertOrUpdate(saved);

            Assert.Equal("{\"v\":2}", helpContent.GetContentModelForScreen("Configuration").Value);
            // A screen with no saved row gives null, and so does any screen after clearing.
            Assert.Null(helpContent.GetContentModelForScreen("Other"));
            helpContent.ClearAllSavedContent();
            Assert.Null(helpContent.GetContentModelForScreen("Configuration"));
        }
    }
}
