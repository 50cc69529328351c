/*
 * Two application states, Started (0) and Stopped (1).
 */
namespace PRIBEZA.App.Messages
{
    public enum ApplicationState
    {
        Started,
        Stopped
    }
}
