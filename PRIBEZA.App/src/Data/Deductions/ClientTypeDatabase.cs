/*
 * Reads and saves client type rows in the user data SQLite database. Single lookups and the full
 * list run raw SQL through the shared user database connection. InsertOrUpdate chooses between
 * update and insert by first looking the item's key up with GetClientType, and it stamps the
 * timestamps itself before writing.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Data.Deductions
{
    public class ClientTypeDatabase : BaseDatabaseAccessor<ClientTypeModel, int>, IClientTypeDatabase
    {
        public ClientTypeDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }

        /// <summary>
        /// Returns null when no row has this _id, because FirstOrDefault ends the deferred query on
        /// the first match or on none. id is an int, so only digits reach the SQL text.
        /// </summary>
        public ClientTypeModel GetClientType(int id)
        {
            var sql = $@" SELECT ClientTypeModel.*
                            FROM ClientTypeModel
                            WHERE _id = {id}
                        ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<ClientTypeModel>(sql).FirstOrDefault();
        }
        
        /// <summary>
        /// The query is deferred, so it runs only when the caller enumerates the result, and it
        /// runs again on each enumeration.
        /// </summary>
        public IEnumerable<ClientTypeModel> GetClientTypes()
        {
            var sql = $@" SELECT ClientTypeModel.*
                            FROM ClientTypeModel
                        ";

            return DbAccessor.GetUserDatabaseConnection().DeferredQuery<ClientTypeModel>(sql);
        }

        /// <summary>
        /// Runs under the base class lock. If a row with item.PK exists, LastModified is refreshed,
        /// the row is updated and PK is returned. Otherwise CreatedDate and LastModified both get
        /// the same current time, and whatever connection.Insert returns is passed back.
        /// </summary>
        public override int InsertOrUpdate(ClientTypeModel item)
        {
            lock (locker)
            {
                var connection = DbAccessor.GetUserDatabaseConnection();

                if (GetClientType(item.PK) != null)
                {
                    if (item != null) item.LastModified = DateUtilities.DateTime.Now;
                    connection.Update(item);
                    return item.PK;
                }
                if (item != null) item.CreatedDate = item.LastModified = DateUtilities.DateTime.Now;
                return connection.Insert(item);
            }
        }
    }
}
