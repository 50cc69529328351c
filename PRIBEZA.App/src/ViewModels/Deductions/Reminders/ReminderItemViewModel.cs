/*
 * Wraps one stored reminder for display and turns both of the card's commands into a dismissal
 * through ReminderManager, followed by the closed callback the list passed in. Completing also
 * navigates to the reminder's action URI, but only after the dismissal and the callback have run.
 */
using System;
using System.Windows.Input;
using PRIBEZA.App.Managers.Reminders;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Reminders
{
    /// <summary>
    /// One reminder card. Completing it opens the screen the reminder points to; both completing
    /// and dismissing mark it dismissed.
    /// </summary>
    public class ReminderItemViewModel
    {
        private readonly Reminder _reminder;
        private readonly Action _closed;

        public ReminderItemViewModel(Reminder reminder, Action closed)
        {
            _reminder = reminder;
            _closed = closed;
        }

        public Guid ReminderId => _reminder.PK;

        public string Title => _reminder.Title;

        public string Description => _reminder.Description;

        /// <summary>
        /// Each read of this property builds a new Command. The id comes from the command
        /// parameter, not from _reminder. The check uses ActionUriValue while the navigation takes
        /// ActionUri. A failure in the dismissal or the navigation is logged and goes no further.
        /// </summary>
        public ICommand CompleteReminderCommand => new Command<Guid>(async id =>
        {
            try
            {
                Close(id);
                if (!string.IsNullOrEmpty(_reminder.ActionUriValue))
                {
                    await AppNavigation.NavigateToFromPribezaSchemeUri(_reminder.ActionUri);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        });

        public ICommand DismissReminderCommand => new Command<Guid>(Close);

        private void Close(Guid id)
        {
            ReminderManager.DismissReminder(id);
            // The callback may be null; the dismissal has already happened either way.
            _closed?.Invoke();
        }
    }
}
