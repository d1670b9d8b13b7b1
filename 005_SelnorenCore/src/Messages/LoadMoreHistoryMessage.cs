/*
 * Messenger message with no payload; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class LoadMoreHistoryMessage : MvxMessage
    {
        public LoadMoreHistoryMessage(object sender) : base(sender)
        {
        }
    }
}
