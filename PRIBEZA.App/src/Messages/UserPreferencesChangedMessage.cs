using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when the user changes a preference, such as the dashboard background.
    /// </summary>
    public class UserPreferencesChangedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender.
        /// </summary>
        public UserPreferencesChangedMessage(object sender) : base(sender)
        {
        }
    }
}
