/*
 * Enum of navigation outcomes: Cancel (0), Next, Back, Error and Authenticate.
 */
namespace PRIBEZA.App.Common
{
    public enum NavigationActions
    {
        Cancel,
        Next,
        Back,
        Error,
        Authenticate
    }
}
