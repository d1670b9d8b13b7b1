// Stand-in for MvvmCross's Messenger plugin (working replacement), written from its callers in this repo.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;

        void Publish(MvxMessage message);
    }
}
