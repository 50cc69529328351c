using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when the app starts or stops.
    /// </summary>
    public class ApplicationStateChangedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender and the app's new state.
        /// </summary>
        public ApplicationStateChangedMessage(object sender, ApplicationState state) : base(sender)
        {
            State = state;
        }

        /// <summary>
        /// The app's new state.
        /// </summary>
        public ApplicationState State { get; }
    }
}
