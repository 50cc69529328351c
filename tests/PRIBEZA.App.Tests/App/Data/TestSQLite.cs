using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Data;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Tests.App.Data
{
    /// <summary>
    /// Stands in for the platform's ISQLite: both databases are files in a new temp folder.
    /// Registering it drops the open user database connection, so each test starts on an empty user database.
    /// </summary>
    public class TestSQLite : ISQLite
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "pribeza-db-" + Guid.NewGuid().ToString("N"));

        public TestSQLite()
        {
            Directory.CreateDirectory(_folder);
        }

        public string UserDatabasePath => Path.Combine(_folder, "PRIBEZAMobileAppSQLite.db3");

        public string AppDatabasePath => Path.Combine(_folder, "AppDataSQLite.db3");

        public Task<bool> ResetUserDatabaseAsync() => throw new NotSupportedException();

        public void ReplaceUserDatabase(string sourceDatabase) => throw new NotSupportedException();

        /// <summary>
        /// Registers a new instance and opens a fresh user database.
        /// </summary>
        public static TestSQLite Register()
        {
            var sqlite = new TestSQLite();
            ServiceContainer.RegisterSingleton<ISQLite>(sqlite);
            DbAccessor.ResetUserDatabaseConnection();
            DbAccessor.InitialiseUserDatabases();
            DbAccessor.InitialiseAppDatabases();
            return sqlite;
        }
    }
}
