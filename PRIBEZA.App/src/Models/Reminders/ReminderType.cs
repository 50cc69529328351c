namespace PRIBEZA.App.Models.Reminders
{
    /// <summary>
    /// Various reminder types that can show to the user depending on the receiving this instance.
    /// </summary>
    public enum ReminderType
    {
        NA,
        /// <summary>
        /// The explicit 2 leaves 1 unassigned; a member added after NA without a value would take
        /// 1.
        /// </summary>
        LogbookStartFinancialYear = 2,
    }
}
