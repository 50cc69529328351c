using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models.HelpContent;

namespace PRIBEZA.App.Data
{
    /// <summary>
    /// Help content saved per screen in the app database.
    /// </summary>
    public class HelpContentDatabase : BaseDatabaseAccessor<HelpContentModel, int>
    {
        public HelpContentDatabase() : base(SQLiteDatabaseType.AppDataDatabase)
        {
        }

        /// <summary>
        /// The saved content of the screen, or null when there is none.
        /// </summary>
        public HelpContentModel GetContentModelForScreen(string screenName)
        {
            lock (locker)
            {
                return Database.Table<HelpContentModel>().FirstOrDefault(x => x.ScreenName == screenName);
            }
        }

        public void ClearAllSavedContent()
        {
            DeleteAllRows();
        }
    }
}
