/*
 * Gives device paths for the user and app SQLite files and two ways to replace the user database.
 * The first copies a blank template out of the APK assets and runs the version upgrade on it. The
 * second moves an existing file into place. Both reset the current user connection first and
 * finish by publishing UpdateDatabaseRepositoriesMessage, so repositories pick up the new
 * connection.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Droid.Services
{
    public class SQLite_Android : ISQLite
    {
        public SQLite_Android() { }
        public string UserDatabasePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PRIBEZAMobileAppSQLite.db3");
        public string AppDatabasePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "AppDataSQLite.db3");
        /// <summary>
        /// This is a path inside the APK assets, read through AssetManager, not a file system path.
        /// </summary>
        public string BlankUserDatabasePath => "SQLite/PRIBEZAMobileAppSQLite.db3";

        public async Task<bool> ResetUserDatabaseAsync()
        {
            bool upgradeSuccess = false;

            try
            {
                //Replace blank user database
                DbAccessor.ResetUserDatabaseConnection();

                //Open blank user database asset and write to device user database storage
                using (BinaryReader reader = new BinaryReader(Application.Context.Assets.Open(BlankUserDatabasePath)))
                {
                    // FileMode.Create truncates any existing user database before the template is
                    // copied in.
                    using (BinaryWriter writer = new BinaryWriter(new FileStream(UserDatabasePath, FileMode.Create)))
                    {
                        byte[] buffer = new byte[2048];
                        int length = 0;

                        // Copies in 2048-byte chunks. For example, a 5000-byte asset is written as
                        // 2048, 2048, then 904 bytes.
                        while ((length = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            writer.Write(buffer, 0, length);
                        }
                    }
                }

                //Upgrade blank user database
                var userDb = DbAccessor.GetUserDatabaseConnection();
                // When the upgrade returns false, the databases are still initialised and the
                // message is still published. Only the return value reports the failure.
                upgradeSuccess = await App.Data.Version.Upgrade(userDb, false, SQLiteDatabaseType.User, false);

                DbAccessor.InitialiseUserDatabases();

                //Tell all repositories to update their SQLite connection
                ServiceUtilities.Messenger.Publish(new UpdateDatabaseRepositoriesMessage(this));
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }

            return upgradeSuccess;
        }

        public void ReplaceUserDatabase(string sourceDatabasePath)
        {
            DbAccessor.ResetUserDatabaseConnection();

            if (File.Exists(UserDatabasePath))
                File.Delete(UserDatabasePath);

            // File.Move leaves nothing at sourceDatabasePath. This method has no catch, so a
            // failed delete or move reaches the caller.
            File.Move(sourceDatabasePath, UserDatabasePath);

            //Tell all repositories to update their SQLite connection
            ServiceUtilities.Messenger.Publish(new UpdateDatabaseRepositoriesMessage(this));    
        }
    }
}
