/*
 * Named states: normal, error, success, failure, disabled and warning.
 */
namespace PRIBEZA.App.Common
{
    public enum States
    {
        Normal,
        Error,
        Success,
        Failure,
        Disabled,
        Warning
    }
}
