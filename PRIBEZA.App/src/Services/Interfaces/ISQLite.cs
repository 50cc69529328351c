using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Reset and replace below act only on the user database, never the app database.
    /// </summary>
    public interface ISQLite
    {
        string UserDatabasePath { get; }

        string AppDatabasePath { get; }

        /// <summary>
        /// Resets the database by dropping all the tables and executing the schema-tables-create.sql file.
        /// </summary>
        Task<bool> ResetUserDatabaseAsync();

        void ReplaceUserDatabase(string sourceDatabase);
    }
}
