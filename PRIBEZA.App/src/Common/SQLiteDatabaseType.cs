/*
 * Distinguishes the app data and user data SQLite databases from any other.
 */
namespace PRIBEZA.App.Common
{
    public enum SQLiteDatabaseType
    {
        Other,
        AppDataDatabase,
        UserDataDatabase,
    }
}
