/*
 * TinyMessenger message reporting connectivity through IsConnected; it implements ITinyMessage
 * directly and Sender is always null, so receivers cannot tell who published it.
 */
using TinyMessenger;

namespace PRIBEZA.App.Models.Messages
{
    public class NetworkConnectivityChangedMessage : ITinyMessage
    {
        public NetworkConnectivityChangedMessage()
        {
        }

        public NetworkConnectivityChangedMessage(bool isConnected) : this()
        {
            IsConnected = isConnected;
        }

        public object Sender => null;

        public bool IsConnected { get; set; }
    }
}
