/*
 * Messenger message with no payload; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class DeeplinkMessageModel : MvxMessage
    {
        public DeeplinkMessageModel(object sender) : base(sender)
        {
        }
    }
}
