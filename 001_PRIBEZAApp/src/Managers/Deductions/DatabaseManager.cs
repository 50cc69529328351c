using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services;
using TinyMessenger;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Base of the managers over one records database. The database is resolved again whenever
    /// UpdateDatabaseRepositoriesMessage arrives (after a restore or a reset).
    /// </summary>
    public abstract class DatabaseManager<TDatabase> where TDatabase : class
    {
        private readonly TinyMessageSubscriptionToken _messageToken;

        protected DatabaseManager()
        {
            Database = ServiceContainer.Resolve<TDatabase>();
            _messageToken = Messenger.Subscribe<UpdateDatabaseRepositoriesMessage>(message => Database = ServiceContainer.Resolve<TDatabase>());
        }

        protected static TDatabase Database { get; private set; }
    }
}
