using TinyMessenger;

namespace PRIBEZA.App.Auth.Messages
{
    /// <summary>
    /// Published when the app comes back to the foreground.
    /// </summary>
    internal class OnResumeMessage : ITinyMessage
    {
        public object Sender => null;
    }
}
