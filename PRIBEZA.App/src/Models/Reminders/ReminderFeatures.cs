namespace PRIBEZA.App.Models.Reminders
{
    /// <summary>
    /// The features a Reminder applies to
    /// </summary>
    public enum ReminderFeatures
    {
        /// <summary>
        /// Reminder not for a specific Feature
        /// </summary>
        None,

        /// <summary>
        /// myDeductions reminders
        /// </summary>
        myDeductions,
    }
}
