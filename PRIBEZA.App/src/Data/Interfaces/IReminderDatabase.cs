/*
 * Accessor for reminders keyed by Guid, adding selection by feature, a full list and a count of
 * active reminders.
 */
using System;
using System.Collections.Generic;
using PRIBEZA.App.Models.Reminders;

namespace PRIBEZA.App.Data.Interfaces
{
    public interface IReminderDatabase : IBaseDatabaseAccessor<Reminder, Guid>
    {
        List<Reminder> GetByFeature(ReminderFeatures feature);

        List<Reminder> GetAllReminders();

        int CountActiveReminders();
    }
}
