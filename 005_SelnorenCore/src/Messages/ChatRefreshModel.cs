/*
 * Messenger message with no payload; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class ChatRefreshModel : MvxMessage
    {
        public ChatRefreshModel(object sender) : base(sender)
        {
        }
    }
}
