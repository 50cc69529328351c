// Stand-in for the TinyMessenger package (not served here): the message hub the app, Auth and
// Session publish to and subscribe on. Only the members the parts call; delivery is real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TinyMessenger
{
    /// <summary>
    /// A message that can be published through the hub.
    /// </summary>
    public interface ITinyMessage
    {
        /// <summary>
        /// The object that sent the message, or null.
        /// </summary>
        object Sender { get; }
    }

    /// <summary>
    /// Base message that keeps its sender.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        protected TinyMessageBase(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    /// <summary>
    /// Identifies one subscription; hand it back to Unsubscribe.
    /// </summary>
    public sealed class TinyMessageSubscriptionToken
    {
        internal TinyMessageSubscriptionToken(Type messageType)
        {
            MessageType = messageType;
        }

        internal Type MessageType { get; }
    }

    /// <summary>
    /// Publishes messages to the subscribers of their type.
    /// </summary>
    public interface ITinyMessengerHub
    {
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;

        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;

        void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

        Task PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
    }

    /// <summary>
    /// Hub that delivers each published message to every subscriber of its type (or a base type).
    /// </summary>
    public class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly object _locker = new object();
        private readonly List<KeyValuePair<TinyMessageSubscriptionToken, Action<ITinyMessage>>> _subscriptions = new List<KeyValuePair<TinyMessageSubscriptionToken, Action<ITinyMessage>>>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            var token = new TinyMessageSubscriptionToken(typeof(TMessage));
            lock (_locker)
            {
                _subscriptions.Add(new KeyValuePair<TinyMessageSubscriptionToken, Action<ITinyMessage>>(token, message => deliveryAction((TMessage)message)));
            }
            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            lock (_locker)
            {
                _subscriptions.RemoveAll(subscription => subscription.Key == subscriptionToken);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<Action<ITinyMessage>> receivers;
            lock (_locker)
            {
                receivers = _subscriptions.Where(subscription => subscription.Key.MessageType.IsInstanceOfType(message))
                                          .Select(subscription => subscription.Value)
                                          .ToList();
            }

            foreach (var receiver in receivers)
            {
                receiver(message);
            }
        }

        public Task PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            return Task.Run(() => Publish(message));
        }
    }
}
