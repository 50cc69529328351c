using TinyMessenger;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// Published by the tick service about once a second.
    /// </summary>
    public class TickSecondMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender.
        /// </summary>
        public TickSecondMessage(object sender) : base(sender)
        {
        }
    }
}
