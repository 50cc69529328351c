using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when a vehicle logbook is saved.
    /// </summary>
    public class LogbookSavedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender.
        /// </summary>
        public LogbookSavedMessage(object sender) : base(sender)
        {
        }
    }
}
