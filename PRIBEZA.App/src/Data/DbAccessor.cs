using System;
using System.IO;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models.CrashAndExceptionReport;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Models.HelpContent;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using SQLite;

namespace PRIBEZA.App.Data
{
    /// <summary>
    /// Holds the shared connections to the user database (the user's records) and the app
    /// database (cached content), at the paths the platform's ISQLite gives. Dates are stored as
    /// ticks.
    /// </summary>
    public static class DbAccessor
    {
        private static readonly object _connectionLock = new object();
        private static SQLiteConnection _userConnection;
        private static SQLiteConnection _appConnection;

        private const SQLiteOpenFlags ThreadSafeFlags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex;

        /// <summary>
        /// The tables of the user database, one per row class.
        /// </summary>
        private static readonly Type[] UserTables =
        {
            typeof(TripModel),
            typeof(VehicleModel),
            typeof(VehicleLogbookModel),
            typeof(FinancialYearOdometerReadingModel),
            typeof(GeneralExpenseModel),
            typeof(GeneralIncomeModel),
            typeof(ClientTypeModel),
            typeof(Reminder),
            typeof(DeductionsUploadRecord),
            typeof(DeductionsUploadExpenseRecord),
            typeof(DeductionsUploadLogbookRecord),
            typeof(DeductionsUploadTripRecord),
            typeof(DeductionsUploadIncomeRecord)
        };

        /// <summary>
        /// The tables of the app database.
        /// </summary>
        private static readonly Type[] AppTables =
        {
            typeof(HelpContentModel),
            typeof(CrashAndExceptionReport)
        };

        /// <summary>
        /// The shared user database connection. A database file that does not exist yet is made
        /// from the row classes and stamped with the supported version.
        /// </summary>
        public static SQLiteConnection GetUserDatabaseConnection()
        {
            lock (_connectionLock)
            {
                if (_userConnection == null)
                {
                    var path = ServiceContainer.Resolve<ISQLite>().UserDatabasePath;
                    var isNew = !File.Exists(path);
                    var connection = new SQLiteConnection(path, ThreadSafeFlags);

                    if (isNew)
                    {
                        CreateUserTables(connection);
                        Version.Upgrade(connection, true, SQLiteDatabaseType.UserDataDatabase).GetAwaiter().GetResult();
                    }

                    _userConnection = connection;
                }

                return _userConnection;
            }
        }

        /// <summary>
        /// The shared app database connection.
        /// </summary>
        public static SQLiteConnection GetAppDatabaseConnection()
        {
            lock (_connectionLock)
            {
                if (_appConnection == null)
                {
                    _appConnection = new SQLiteConnection(ServiceContainer.Resolve<ISQLite>().AppDatabasePath, ThreadSafeFlags);
                }

                return _appConnection;
            }
        }

        /// <summary>
        /// A connection of its own to the database file at the path, for work on a file that is
        /// not the user database; the caller disposes it. It is opened without a mutex, so it is
        /// not thread safe.
        /// </summary>
        public static SQLiteConnection GetNonThreadSafeDataConnection(string databasePath, out bool isThreadSafe)
        {
            isThreadSafe = false;
            return new SQLiteConnection(databasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.NoMutex);
        }

        /// <summary>
        /// Makes the app database tables that are missing.
        /// </summary>
        public static void InitialiseAppDatabases()
        {
            GetAppDatabaseConnection().CreateTables(CreateFlags.None, AppTables);
        }

        /// <summary>
        /// Makes the user database tables and columns that are missing, and the client type rows
        /// (employee, sole trader, general) the deductions screens read.
        /// </summary>
        public static void InitialiseUserDatabases()
        {
            var connection = GetUserDatabaseConnection();
            CreateUserTables(connection);

            foreach (ClientType clientType in Enum.GetValues(typeof(ClientType)))
            {
                if (clientType == ClientType.All || connection.Find<ClientTypeModel>((int)clientType) != null) continue;

                var now = Utilities.DateUtilities.DateTime.Now;
                connection.InsertOrReplace(new ClientTypeModel { PK = (int)clientType, CreatedDate = now, LastModified = now });
            }
        }

        /// <summary>
        /// Closes the user database connection, so the file can be replaced; the next request
        /// opens it again.
        /// </summary>
        public static void ResetUserDatabaseConnection()
        {
            lock (_connectionLock)
            {
                _userConnection?.Close();
                _userConnection = null;
            }
        }

        internal static void CreateUserTables(SQLiteConnection connection)
        {
            connection.CreateTables(CreateFlags.None, UserTables);
        }
    }
}
