/*
 * Process message severities; None is 0, then Error through Success in declared order.
 */
namespace PRIBEZA.App.Models.Deductions.Upload
{
    public enum ProcessMessageSeverity
    {
        None,
        Error,
        Warning,
        Information,
        Success
    }
}
