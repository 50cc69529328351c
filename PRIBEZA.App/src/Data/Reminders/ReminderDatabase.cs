/*
 * Reads reminders stored in the user data database. Listing and feature filtering load every row
 * through the base accessor. The due-count query runs raw SQL against the same connection, and
 * every method takes the base class lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Data.Reminders
{
    public class ReminderDatabase : BaseDatabaseAccessor<Reminder, Guid>, IReminderDatabase
    {
        public ReminderDatabase() : base(SQLiteDatabaseType.UserDataDatabase) { }

        /// <summary>
        /// Loads every reminder into memory and filters on the Feature property there, so the cost
        /// grows with the whole table, not with the matching rows.
        /// </summary>
        public List<Reminder> GetByFeature(ReminderFeatures feature)
        {
            lock (locker)
            {
                return SelectAllRows().ToList().Where(item => item.Feature == feature).ToList();
            }
        }

        public List<Reminder> GetAllReminders()
        {
            lock (locker)
            {
                return SelectAllRows().ToList();
            }
        }

        /// <summary>
        /// The SQL filters on the FeatureValue column using the enum's integer value, and it
        /// returns 0 when nothing is due.
        /// </summary>
        public int CountActiveReminders()
        {
            lock (locker)
            {
                // Counts undismissed myDeductions reminders whose FireDate ticks are at or before now,
                // i.e. already due.
                var sql = $@" SELECT COUNT (r._id) FROM Reminder r
                                    WHERE r.Dismissed = 0
                                    AND r.FeatureValue = {(int)ReminderFeatures.myDeductions}
                                    AND r.FireDate <= {DateUtilities.DateTime.Now.Ticks} ";

                return DbAccessor.GetUserDatabaseConnection().ExecuteScalar<int>(sql);
            }
        }
    }
}
