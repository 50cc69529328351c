// Stands in for PRIBEZA.App.Droid's SQLite_Android: the database files live in the app's files
// folder under the data folder. The blank user database the Android package ships is an empty file
// here; the upgrade and initialisation that follow build it, as on the device.
using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Where the SQLite databases are, and resetting or replacing the user database.
    /// </summary>
    public class SQLite_Linux : ISQLite
    {
        public string UserDatabasePath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "PRIBEZAMobileAppSQLite.db3");

        public string AppDatabasePath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "AppDataSQLite.db3");

        /// <summary>
        /// Replaces the user database with a blank one and upgrades it; false when that fails.
        /// </summary>
        public async Task<bool> ResetUserDatabaseAsync()
        {
            bool upgradeSuccess;
            try
            {
                DbAccessor.ResetUserDatabaseConnection();
                File.WriteAllBytes(UserDatabasePath, new byte[0]);
                var userDb = DbAccessor.GetUserDatabaseConnection();
                upgradeSuccess = await userDb.Upgrade(false, SQLiteDatabaseType.UserDataDatabase, false);
                DbAccessor.InitialiseUserDatabases();
                ServiceUtilities.Messenger.Publish(new UpdateDatabaseRepositoriesMessage(this));
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
            return upgradeSuccess;
        }

        /// <summary>
        /// Moves the given file over the user database.
        /// </summary>
        public void ReplaceUserDatabase(string sourceDatabasePath)
        {
            DbAccessor.ResetUserDatabaseConnection();
            if (File.Exists(UserDatabasePath))
            {
                File.Delete(UserDatabasePath);
            }
            File.Move(sourceDatabasePath, UserDatabasePath);
            ServiceUtilities.Messenger.Publish(new UpdateDatabaseRepositoriesMessage(this));
        }
    }
}
