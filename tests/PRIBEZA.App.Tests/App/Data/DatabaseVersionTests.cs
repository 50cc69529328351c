using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.HelpContent;
using SQLite;
using Xunit;
using Version = PRIBEZA.App.Data.Version;

namespace PRIBEZA.App.Tests.App.Data
{
    [Collection("Database")]
    public class DatabaseVersionTests
    {
        [Fact]
        public void NewUserDatabaseIsStampedCurrentAndHoldsTheThreeClientTypes()
        {
            TestSQLite.Register();
            DbAccessor.InitialiseUserDatabases();
            var database = DbAccessor.GetUserDatabaseConnection();

            Assert.Equal(Version.GetSupportedDatabaseVersion().Version, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
            Assert.False(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));
            Assert.Equal(new[] { 1, 2, 3 }, new ClientTypeDatabase().GetClientTypes().Select(x => x.PK).OrderBy(x => x));
        }

        [Fact]
        public async Task OlderUserDatabaseIsFoundAndUpgradedToTheCurrentLayout()
        {
            var path = new TestSQLite().UserDatabasePath;
            using (var database = new SQLiteConnection(path))
            {
                database.Execute("CREATE TABLE GeneralExpenseModel (_id varchar(36) PRIMARY KEY, Date bigint, VehicleId varchar(36))");

                Assert.Equal(12, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
                Assert.True(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));

                Assert.True(await database.Upgrade(false, SQLiteDatabaseType.UserDataDatabase));

                Assert.Equal(Version.GetSupportedDatabaseVersion().Version, database.GetPRIBEZAVersion(SQLiteDatabaseType.UserDataDatabase).Version);
                Assert.False(database.DatabaseUpgradeRequired(SQLiteDatabaseType.UserDataDatabase));
                Assert.Contains(database.GetTableInfo("GeneralExpenseModel"), c => c.Name == "ClaimAmount");
                Assert.NotEmpty(database.GetTableInfo("TripModel"));
            }
        }

        [Fact]
        public void HelpContentIsSavedPerScreenAndCleared()
        {
            TestSQLite.Register();
            var helpContent = new HelpContentDatabase();
            helpContent.InsertOrUpdate(new HelpContentModel { ScreenName = "Configuration", Value = "{}" });

            var saved = helpContent.GetContentModelForScreen("Configuration");
            saved.Value = "{\"v\":2}";
            helpContent.InsertOrUpdate(saved);

            Assert.Equal("{\"v\":2}", helpContent.GetContentModelForScreen("Configuration").Value);
            Assert.Null(helpContent.GetContentModelForScreen("Other"));
            helpContent.ClearAllSavedContent();
            Assert.Null(helpContent.GetContentModelForScreen("Configuration"));
        }
    }
}
