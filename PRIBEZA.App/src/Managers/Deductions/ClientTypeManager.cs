/*
 * A lazily created singleton that wraps the client type database, which it resolves from the
 * service container. It resolves the database again each time an UpdateDatabaseRepositoriesMessage
 * is published. Reads go straight to the database. Each save or delete writes to the database and
 * then publishes a RecordsUpdatedMessage with the record, the change type and this manager as
 * sender. A batch save runs inside a database transaction, which is rolled back and the error
 * logged if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using TinyMessenger;

namespace PRIBEZA.App.Managers.Deductions
{
    public class ClientTypeManager
    {
        static ClientTypeManager _instance;
        /// <summary>
        /// The field is static but is set in the instance constructor and in the subscription
        /// callback, so a reassignment affects every caller.
        /// </summary>
        static IClientTypeDatabase _database;
        TinyMessageSubscriptionToken _messageToken;

        private ClientTypeManager()
        {
            _database = Services.ServiceContainer.Resolve<IClientTypeDatabase>();
            _messageToken = Messenger.Subscribe<UpdateDatabaseRepositoriesMessage>((message) =>
                _database = Services.ServiceContainer.Resolve<IClientTypeDatabase>());
        }

		public static ClientTypeManager Instance {
			get {
				if (_instance is null) {
					_instance = new ClientTypeManager();
				}
				return _instance;
			}
		}

        /// <summary>
        /// Get the distinct clientType by the given ID
        /// </summary>
        /// <param name="id">ID</param>
        public ClientTypeModel GetClientType(ClientType id)
        {
            return _database.GetClientType((int)id);
        }

        /// <summary>
        /// Get all client types
        /// </summary>
        public IEnumerable<ClientTypeModel> GetClientTypes()
        {
            return _database.GetClientTypes();
        }

        /// <summary>
        /// Save a single client type
        /// </summary>
        /// <param name="clientType"></param>
        public int SaveClientType(ClientTypeModel clientType)
        {
            // The change type must be read before the write. A null lookup by PK means the record
            // is new (Create), otherwise it is an Update. After InsertOrUpdate the lookup would
            // always find the record.
            var changeType = _database.GetClientType(clientType.PK) is null ? RecordChangeType.Create : RecordChangeType.Update;

            _database.InsertOrUpdate(clientType);

            Messenger.Publish(new RecordsUpdatedMessage(clientType, changeType, this));
            return clientType.PK;
        }

        /// <summary>
        /// Check if at least one client type has been prompted
        /// </summary>
        public bool HasSetProfile()
        {
            var types = Instance.GetClientTypes().ToList();

            // The result is true only when at least one stored client type has HasBeenPrompted
            // set. An empty table gives false.
            return types.Any() && types.Any(e => e.HasBeenPrompted);
        }

        /// <summary>
        /// Save a bunch of client types together
        /// </summary>
        /// <param name="clientTypes"></param>
        public void SaveClientTypes(IEnumerable<ClientTypeModel> clientTypes)
        {
            try
            {
                // The whole batch takes its change type from the first item alone: a null or
                // default PK means Create. An empty sequence gives null here, so the PK access
                // throws and control goes to the catch block.
                var changeType = clientTypes.FirstOrDefault().PK.IsNullOrDefault() ? RecordChangeType.Create : RecordChangeType.Update;

                _database.BeginTransaction();

                _database.InsertOrUpdate(clientTypes.ToList());

                _database.CommitTransaction();

                Messenger.Publish(new RecordsUpdatedMessage(clientTypes, changeType, this));
            }
            catch (Exception exception)
            {
                // After rollback and logging, the exception is not rethrown. Callers get no
                // failure signal, and no RecordsUpdatedMessage is published.
                _database.RollbackTransaction();
                Logging.LogError(exception, false);
            }
        }

        /// <summary>
        /// Delete clientType by ID
        /// </summary>
        /// <param name="clientType">clientType</param>
        public int DeleteClientType(ClientTypeModel clientType)
        {
            // The database's delete result is returned as is. The Delete message is published
            // whatever that result is.
            int result = _database.DeleteSingleRow(clientType.PK);
            Messenger.Publish(new RecordsUpdatedMessage(clientType, RecordChangeType.Delete, this));
            return result;
        }
    }
}
