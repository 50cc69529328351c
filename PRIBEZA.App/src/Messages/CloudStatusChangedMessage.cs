using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when the cloud backup account is connected or disconnected.
    /// </summary>
    public class CloudStatusChangedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender.
        /// </summary>
        public CloudStatusChangedMessage(object sender) : base(sender)
        {
        }
    }
}
