/*
 * Messenger message carrying a selected photo index, which stays 0 unless set.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class PhotoIndexMessageModel : MvxMessage
    {
        public int SelectedIndex { get; set; }

        public PhotoIndexMessageModel(object sender) : base(sender)
        {
        }
    }
}
