using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when the user signs in or out.
    /// </summary>
    public class AuthenticationChangedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender.
        /// </summary>
        public AuthenticationChangedMessage(object sender) : base(sender)
        {
        }
    }
}
