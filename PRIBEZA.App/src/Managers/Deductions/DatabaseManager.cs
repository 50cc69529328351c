using System;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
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

    /// <summary>
    /// Base of the managers over one table of the user's records. Saving stamps the created and
    /// modified dates (a new record gets its key written back); saving and deleting tell
    /// subscribers.
    /// </summary>
    public abstract class RecordManager<TDatabase, TRecord> : DatabaseManager<TDatabase>
        where TDatabase : class, IBaseDatabaseAccessor<TRecord, Guid>
        where TRecord : IRecordModel, new()
    {
        protected Guid Save(TRecord record)
        {
            var changeType = record.PK == Guid.Empty ? RecordChangeType.Create : RecordChangeType.Update;
            var now = DateUtilities.DateTime.Now;
            if (changeType == RecordChangeType.Create || record.CreatedDate == default)
            {
                record.CreatedDate = now;
            }

            record.LastModified = now;
            record.PK = Database.InsertOrUpdate(record);
            Messenger.Publish(new RecordsUpdatedMessage(record, changeType, this));
            return record.PK;
        }

        protected int Delete(TRecord record)
        {
            var result = Database.DeleteSingleRow(record.PK);
            Messenger.Publish(new RecordsUpdatedMessage(record, RecordChangeType.Delete, this));
            return result;
        }
    }
}
