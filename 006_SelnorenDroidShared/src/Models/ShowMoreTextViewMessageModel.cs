/*
 * Messenger message with no payload beyond the sender it is published from.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Droid.Shared.Models
{
    public class ShowMoreTextViewMessageModel : MvxMessage
    {
        public ShowMoreTextViewMessageModel(object sender) : base(sender)
        {
        }
    }
}
