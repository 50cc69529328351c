using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using SQLite;

namespace PRIBEZA.App.Data
{
    public static class Version
    {
        public static void SetPRIBEZAVersion(this SQLiteConnection connection, int version)
        {
            var sql = $"PRAGMA user_version = {version}";
            connection.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Looks at tagged methods of every database type, takes the one with the highest
        /// FromVersion and returns its ToVersion, always labelled UserDataDatabase. For example,
        /// tags 11→12 and 12→13 give 13. With no tagged method the result is 0.
        /// </summary>
        public static DatabaseVersion GetSupportedDatabaseVersion()
        {
            var method = typeof(UpgradeScripts).GetMethods()
                .Where(m => m.GetCustomAttribute<UpgradeAttribute>() != null)
                .OrderByDescending(x => x.GetCustomAttribute<UpgradeAttribute>().FromVersion)
                .FirstOrDefault();
            var attribute = method?.GetCustomAttribute<UpgradeAttribute>();
            
            if (method != null && attribute != null) 
                return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, attribute.ToVersion);
            return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, 0);
        }

        /// <summary>
        /// Same choice restricted to one database type. Upgrade uses it to stamp a new file
        /// directly at the newest version. Returns 0 when that type has no scripts.
        /// </summary>
        private static int GetSupportedVersion(SQLiteDatabaseType databaseType)
        {
            var attribute = typeof(UpgradeScripts).GetMethods()
                .Select(m => m.GetCustomAttribute<UpgradeAttribute>())
                .Where(a => a != null && a.databaseType == databaseType)
                .OrderByDescending(a => a.FromVersion)
                .FirstOrDefault();
            return attribute?.ToVersion ?? 0;
        }

        /// <summary>
        /// A positive user_version is returned as is, labelled UserDataDatabase whatever type was
        /// asked for. Zero means the version was never written, so the version is inferred from the
        /// schema below.
        /// </summary>
        public static DatabaseVersion GetPRIBEZAVersion(this SQLiteConnection connection, SQLiteDatabaseType databaseType)
        {
            var sql = $"PRAGMA user_version";
            var result = connection.ExecuteScalar<int>(sql);
            if (result > 0) return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, result);

            // For an app data file: if LocationItemModel exists and none of the listed user tables
            // do, the result is app data version 0. If any listed user table is present, the
            // result is user data version 0, a different type from the one requested.
            if (databaseType == SQLiteDatabaseType.AppDataDatabase)
            {
                var tables = $"'GeneralExpenseModel','VehicleModel','VehicleLogbookModel','TripModel','Reminder'";
                sql = $@"SELECT
                        count(name)
                    FROM sqlite_master
                    WHERE type='table'
                    AND name='LocationItemModel'
                    AND NOT EXISTS (SELECT NAME FROM sqlite_master WHERE type='table' AND NAME IN ({tables}))";
                var needToUpgradeUserItemDbResult = connection.ExecuteScalar<int>(sql);
                if (needToUpgradeUserItemDbResult > 0) return new DatabaseVersion(SQLiteDatabaseType.AppDataDatabase, 0);

                sql = $"SELECT count(name) FROM sqlite_master WHERE type='table' AND name in ({tables})";
                var needToUpgradeUserDataDbResult = connection.ExecuteScalar<int>(sql);
                if (needToUpgradeUserDataDbResult > 0) return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, 0);

            } else if (databaseType == SQLiteDatabaseType.UserDataDatabase)
            {
                // For a user data file, either a table named Reminders or a VehicleId column on
                // GeneralExpenseModel marks it as version 12.
                sql = $"SELECT count(name) FROM sqlite_master WHERE type='table' AND name = 'Reminders'";
                var needToUpgradeUserDataDbResult = connection.ExecuteScalar<int>(sql);
                if (needToUpgradeUserDataDbResult > 0) return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, 12);

                var table = connection.GetTableInfo("GeneralExpenseModel");
                if (table.Any(c => c.Name == "VehicleId")) return new DatabaseVersion(SQLiteDatabaseType.UserDataDatabase, 12);
            }

            // Nothing recognised, so the requested type starts at version 0.
            return new DatabaseVersion(databaseType, 0);
        }

        public static bool QuickCheck(this SQLiteConnection connection)
        {
            var check = $"PRAGMA quick_check";
            var result = connection.ExecuteScalar<string>(check);
            return (result == "ok");
        }

        /// <summary>
        /// An upgrade is needed when at least one script of this type has a FromVersion at or above
        /// the current version.
        /// </summary>
        public static bool DatabaseUpgradeRequired(this SQLiteConnection connection, SQLiteDatabaseType databaseType)
        {
            return connection.GetNewDatabaseMigrationScripts(databaseType).Any();
        }

        /// <summary>
        /// Scripts are sorted ascending by FromVersion and kept when FromVersion is at or above the
        /// current version. For example, current version 12 with scripts from 11, 12 and 13 keeps
        /// 12 then 13, in that order.
        /// </summary>
        static List<MethodInfo> GetNewDatabaseMigrationScripts(this SQLiteConnection connection, SQLiteDatabaseType databaseType)
        {
            var migrateMethods = typeof(UpgradeScripts).GetMethods()
                .Where(m => m.GetCustomAttribute<UpgradeAttribute>() != null && m.GetCustomAttribute<UpgradeAttribute>().databaseType == databaseType)
                .OrderBy(x => x.GetCustomAttribute<UpgradeAttribute>().FromVersion);

            var currentVersion = connection.GetPRIBEZAVersion(databaseType);
            var migrationsToRun = migrateMethods?.Where(x => x.GetCustomAttribute<UpgradeAttribute>().FromVersion >= currentVersion.Version);
            return migrationsToRun != null ? migrationsToRun.ToList() : new List<MethodInfo>();
        }

        /// <summary>
        /// A new file is only stamped with the supported version and runs no scripts. On that path
        /// the method returns success's initial false.
        /// </summary>
        public static async Task<bool> Upgrade(this SQLiteConnection connection, bool isNew, SQLiteDatabaseType databaseType, bool needExtraDelay = false)
        {
            var success = false;

            // Waits 2000 ms before doing anything when the caller asks for the extra delay.
            if (needExtraDelay)
            {
                await Task.Delay(2000);
            }

            if (isNew)
            {
                var version = new DatabaseVersion(databaseType, GetSupportedVersion(databaseType));
                connection.SetPRIBEZAVersion(version.Version);
            }
            else
            {
                var currentVersion = 0;
                try
                {
                    var scripts = connection.GetNewDatabaseMigrationScripts(databaseType);

                    // Nothing to migrate counts as success.
                    if (!scripts.Any()) return true;

                    // Each script is called statically with the connection as its only argument
                    // and must return Task<bool>. The version is written after each success, so a
                    // failure stops the loop with the file left at the last completed ToVersion.
                    foreach (var methodInfo in scripts)
                    {
                        var methodAttribute = methodInfo.GetCustomAttribute<UpgradeAttribute>();
                        if (methodAttribute == null) continue;
                        success = await((Task<bool>)methodInfo.Invoke(null, new object[] {connection}));
                        if (!success) break;
                        connection.SetPRIBEZAVersion(methodAttribute.ToVersion);
                    }
                }
                catch (Exception)
                {
                    // Any exception, including a script with a different return type, ends the
                    // upgrade with false. Versions already written stay in place.
                    currentVersion = connection.GetPRIBEZAVersion(databaseType)?.Version ?? 0;
                    return false;
                }
            }
            return success;
        }

        /// <summary>
        /// Runs phase by phase across all tables: drop leftover temp tables, create every temp
        /// table, copy data, drop the originals, then rename. Blank scripts are skipped, so a table
        /// with no source is only created and renamed.
        /// </summary>
        internal static void MigrateDatabaseTables(this SQLiteConnection connection, List<CopyTableSqlScripts> tableScripts)
        {
            foreach (var tableScript in tableScripts)
            {
                if (string.IsNullOrWhiteSpace(tableScript.DropTempTableScript)) continue;
                connection.Execute(tableScript.DropTempTableScript);
            }
            foreach (var tableScript in tableScripts)
            {
                if (string.IsNullOrWhiteSpace(tableScript.CreateTempTableScript)) continue;
                connection.Execute(tableScript.CreateTempTableScript);
            }
            foreach (var tableScript in tableScripts)
            {
                if (string.IsNullOrWhiteSpace(tableScript.CopyDataScript)) continue;
                connection.Execute(tableScript.CopyDataScript);
            }
            foreach (var tableScript in tableScripts)
            {
                if (string.IsNullOrWhiteSpace(tableScript.DropOldTableScript)) continue;
                connection.Execute(tableScript.DropOldTableScript);
            }
            foreach (var tableScript in tableScripts)
            {
                if (string.IsNullOrWhiteSpace(tableScript.RenameTempTableToOldTableScript)) continue;
                connection.Execute(tableScript.RenameTempTableToOldTableScript);
            }
        }
    }

    /// <summary>
    /// Holds the five statements for rebuilding one table. Any of them may be null, and
    /// MigrateDatabaseTables skips those.
    /// </summary>
    internal class CopyTableSqlScripts
    {
        public string DropTempTableScript { get; set; }
        public string CreateTempTableScript { get; set; }
        public string CopyDataScript { get; set; }
        public string DropOldTableScript { get; set; }
        public string RenameTempTableToOldTableScript { get; set; }
    }

    /// <summary>
    /// Describes a table by name and columns. It serves either as the target schema or, from
    /// CreateTableInfo, as the existing source.
    /// </summary>
    internal class TableDefinition
    {
        public string TableName { get; set; }
        public IEnumerable<DatabaseColumnDefinition> Columns { get; set; }

        /// <summary>
        /// Builds scripts that create TableName_temp from this definition's columns. For example,
        /// Name Id, Type INTEGER and IsPrimaryKey give 'Id' INTEGER  PRIMARY KEY. Data copying and
        /// dropping the old table are added only when fromTable is given.
        /// </summary>
        public CopyTableSqlScripts GenerateCopyTableScripts(TableDefinition fromTable)
        {
            var script = new CopyTableSqlScripts();
            script.DropTempTableScript = $@"
                DROP TABLE IF EXISTS {TableName}_temp
            ";

            var columnStrings = Columns.Select(column => $"'{column.Name}' {column.Type} {(column.IsNotNull ? "NOT NULL" : "")} {(column.IsPrimaryKey ? "PRIMARY KEY" : "")}").ToList();
            script.CreateTempTableScript = $@"
                CREATE TABLE '{TableName}_temp' (
                    {string.Join(",", columnStrings.ToArray())}
                );
            ";

            // A column is copied when it has ValueSql, used verbatim as the SELECT expression, or
            // when fromTable has a column of the same name. Other columns are left out of the
            // insert. Example: target A, B, C with C's ValueSql "0" and source A gives INSERT INTO
            // T_temp ('A','C') SELECT A,0 FROM T.
            if (fromTable != null)
            {
                var columnNames = new List<string>();
                var columnValues = new List<string>();
                foreach (var column in Columns)
                {
                    if (!string.IsNullOrWhiteSpace(column.ValueSql))
                    {
                        columnNames.Add($"'{column.Name}'");
                        columnValues.Add(column.ValueSql);
                    }
                    else
                    {
                        if (fromTable.Columns.Any(c => c.Name == column.Name))
                        {
                            columnNames.Add($"'{column.Name}'");
                            columnValues.Add($"{column.Name}");
                        }
                    }
                }

                script.CopyDataScript = $@"
                INSERT INTO {TableName}_temp ({string.Join(",", columnNames.ToArray())})
                SELECT {string.Join(",", columnValues.ToArray())}
                FROM {TableName}
            ";
                script.DropOldTableScript = $@"DROP TABLE {TableName}";
            }
            // The rename is always generated, so even without a source the temp table ends up
            // under the real name.
            script.RenameTempTableToOldTableScript = $@"ALTER TABLE {TableName}_temp RENAME TO {TableName} ";
            return script;
        }

        /// <summary>
        /// Copies only Name and the not-null flag from table_info, which is enough for
        /// GenerateCopyTableScripts' name check. It returns null for a null or empty column list,
        /// which makes the copy scripts treat the table as having no source.
        /// </summary>
        internal static TableDefinition CreateTableInfo(string tableName, List<SQLiteConnection.ColumnInfo> columns)
        {
            if (columns == null || !columns.Any()) return null;
            return new TableDefinition
            {
                TableName = tableName,
                Columns = columns.Select(c => new DatabaseColumnDefinition {Name = c.Name, IsNotNull = c.notnull != 0}).ToList()
            };
        }
    }

    /// <summary>
    /// Type goes verbatim into CREATE TABLE. ValueSql, when set, is an SQL expression evaluated
    /// against the old table's rows during the copy.
    /// </summary>
    internal class DatabaseColumnDefinition
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsNotNull { get; set; }
        public string ValueSql { get; set; }
        
    }

    /// <summary>
    /// Pairs a database type with a schema number. Equality needs both to match, and the hash uses
    /// only Version, which equal objects always share.
    /// </summary>
    public class DatabaseVersion
    {
        public DatabaseVersion(SQLiteDatabaseType type, int version)
        {
            SQLiteDatabaseType = type;
            Version = version;
        }

        public SQLiteDatabaseType SQLiteDatabaseType { get; set; }
        public int Version { get; set; }

        public override bool Equals(object obj)
        {
            var databaseVersion = obj as DatabaseVersion;
            if (databaseVersion == null) return false;

            return (databaseVersion.SQLiteDatabaseType == SQLiteDatabaseType) &&
                   (databaseVersion.Version == Version);
        }

        public override int GetHashCode()
        {
            return Version;
        }
    }

    /// <summary>
    /// Marks one migration method per attribute. The default toVersion of -1 means FromVersion + 1,
    /// so (UserDataDatabase, 12) means 12→13.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public class UpgradeAttribute : Attribute
    {
        public SQLiteDatabaseType databaseType { get; set; }
        public int FromVersion { get; set; }
        public int ToVersion { get; set; }
        public UpgradeAttribute(SQLiteDatabaseType SQLiteDatabaseType, int fromVersion, int toVersion = -1)
        {
            databaseType = SQLiteDatabaseType;
            FromVersion = fromVersion;
            ToVersion = toVersion == -1 ? fromVersion + 1 : toVersion;
        }
    }
}
