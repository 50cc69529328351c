using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// Holds the work queued for the startup screen: the security provider check, a database
    /// upgrade and a database import. Each kind is queued at most once; queueing it again replaces
    /// the earlier item.
    /// </summary>
    public static class StartupManager
    {
        #region Fields

        private static readonly object _locker = new object();
        private static readonly List<StartupActionItem> _actionItems = new List<StartupActionItem>();

        #endregion

        #region Properties

        /// <summary>
        /// True while the startup actions are being run, so they are not started twice.
        /// </summary>
        public static bool HasActionedStartup { get; set; }

        /// <summary>
        /// True when any startup work is queued.
        /// </summary>
        public static bool HasStartupItemToAction
        {
            get
            {
                lock (_locker)
                {
                    return _actionItems.Any();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Queues the check that the device's security provider is installed and up to date.
        /// </summary>
        public static void QueueGoogleSecurityProviderCheckAction()
        {
            Queue(ActionItemType.AndroidSecurityProviderCheck, null);
        }

        /// <summary>
        /// Queues the upgrade of the user database to the version this app supports.
        /// </summary>
        public static void QueueDatabaseUpgradeAction()
        {
            Queue(ActionItemType.UpgradeDatabase, new Func<object[], Task<bool>>(UpgradeDatabase));
        }

        /// <summary>
        /// Queues the import of a backup file; moveSource says the file is a copy that may be moved
        /// rather than copied.
        /// </summary>
        public static void QueueImportDatabaseAction(string path, bool moveSource)
        {
            Queue(ActionItemType.ImportDatabase, null, path, moveSource);
        }

        /// <summary>
        /// Takes the queued item of the kind off the queue, or returns null when none is queued.
        /// </summary>
        public static StartupActionItem DequeueActionItem(ActionItemType type)
        {
            lock (_locker)
            {
                var item = _actionItems.FirstOrDefault(x => x.Type == type);
                _actionItems.Remove(item);
                return item;
            }
        }

        private static void Queue(ActionItemType type, Delegate action, params object[] parameters)
        {
            lock (_locker)
            {
                _actionItems.RemoveAll(x => x.Type == type);
                _actionItems.Add(new StartupActionItem { Type = type, Action = action, Parameters = parameters });
            }
        }

        /// <summary>
        /// Runs the upgrade scripts on the user database, then makes any missing tables.
        /// </summary>
        private static async Task<bool> UpgradeDatabase(object[] parameters)
        {
            try
            {
                var upgraded = await DbAccessor.GetUserDatabaseConnection().Upgrade(false, SQLiteDatabaseType.UserDataDatabase);

                if (upgraded)
                {
                    DbAccessor.InitialiseUserDatabases();
                }

                return upgraded;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }

        #endregion
    }
}
