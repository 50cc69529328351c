/*
 * Builds the list of due myDeductions reminders. Each item gets a callback that reloads the whole
 * list when that item is completed or dismissed. The reload reads the reminders again instead of
 * removing one item, so the list follows what ReminderManager returns as active after the
 * dismissal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Managers.Reminders;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.Deductions.Reminders
{
    /// <summary>
    /// The due myDeductions reminders; completing or dismissing one removes it from the list.
    /// </summary>
    public class RemindersViewModel : BaseViewModel<RemindersViewModel>
    {
        private List<ReminderItemViewModel> _reminders;

        public List<ReminderItemViewModel> Reminders
        {
            get => _reminders;
            set => SetProperty(ref _reminders, value);
        }

        public override bool InitialiseData()
        {
            try
            {
                Reminders = ReminderManager.GetActiveMyDeductionsReminders()
                    .Select(x => new ReminderItemViewModel(x, OnReminderClosed))
                    .ToList();
                // DataStale is cleared only on success. After an exception the old list stays and
                // the flag keeps its value, yet the method still returns true.
                DataStale = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        private void OnReminderClosed()
        {
            // Marked stale before the reload, so the page still sees the list as out of date if
            // the reload throws.
            DataStale = true;
            InitialiseData();
        }
    }
}
