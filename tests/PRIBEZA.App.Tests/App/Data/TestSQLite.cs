using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using PRIBEZA.App.Data;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Tests.App.Data
{
    /// <summary>
    /// Stands in for the platform's ISQLite: both databases are files in a new temp folder.
    /// Registering it drops the open database connections, so each test starts on empty databases.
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
            DropConnections();
            DbAccessor.InitialiseUserDatabases();
            DbAccessor.InitialiseAppDatabases();
            return sqlite;
        }

        /// <summary>
        /// Closes the shared connections that an earlier test or a finished app left open, so the
        /// next request opens the files of the ISQLite registered then.
        /// </summary>
        public static void DropConnections()
        {
            DbAccessor.ResetUserDatabaseConnection();
            // the app database connection has no reset of its own
            var appConnection = typeof(DbAccessor).GetField("_appConnection", BindingFlags.NonPublic | BindingFlags.Static);
            (appConnection.GetValue(null) as SQLite.SQLiteConnection)?.Close();
            appConnection.SetValue(null, null);
        }
    }
}
