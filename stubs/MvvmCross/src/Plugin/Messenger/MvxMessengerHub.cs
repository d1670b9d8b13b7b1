// Stand-in for MvvmCross's Messenger plugin (working replacement), written from its callers in this repo: delivers
// each message at once, on the publishing thread, to the subscribers of its type. Subscriptions are held strongly
// (also those asked as Weak) until the token is disposed or passed to Unsubscribe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;

        internal MvxSubscriptionToken(Guid id, Action unsubscribe)
        {
            Id = id;
            _unsubscribe = unsubscribe;
        }

        public Guid Id { get; private set; }

        public void Dispose()
        {
            _unsubscribe();
        }
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Action<MvxMessage>>> _subscriptions =
            new Dictionary<Type, Dictionary<Guid, Action<MvxMessage>>>();

        /// <summary>
        /// The tag is dropped here. MvvmCross keeps it on the subscription so that its tag queries,
        /// such as HasSubscriptionsForTag, can find it.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                {
                    _subscriptions[typeof(TMessage)] = byId = new Dictionary<Guid, Action<MvxMessage>>();
                }
                byId[id] = message => deliveryAction((TMessage)message);
            }
            return new MvxSubscriptionToken(id, () => Unsubscribe(typeof(TMessage), id));
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        {
            if (subscriptionToken != null)
            {
                Unsubscribe(typeof(TMessage), subscriptionToken.Id);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            Deliver(typeof(TMessage), message);
        }

        public void Publish(MvxMessage message)
        {
            Deliver(message.GetType(), message);
        }

        private void Deliver(Type messageType, MvxMessage message)
        {
            List<Action<MvxMessage>> deliveries;
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(messageType, out var byId))
                {
                    return;
                }
                deliveries = byId.Values.ToList();
            }
            foreach (var deliver in deliveries)
            {
                deliver(message);
            }
        }

        private void Unsubscribe(Type messageType, Guid id)
        {
            lock (_lock)
            {
                if (_subscriptions.TryGetValue(messageType, out var byId))
                {
                    byId.Remove(id);
                }
            }
        }
    }
}
