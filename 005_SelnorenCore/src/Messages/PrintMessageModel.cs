/*
 * Messenger message with no payload; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class PrintMessageModel : MvxMessage
    {
        public PrintMessageModel(object sender) : base(sender)
        {
        }
    }
}
