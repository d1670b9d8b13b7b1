/*
 * Messenger message carrying a single LoadMore flag, which stays false until set.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class StopLoadingHistory : MvxMessage
    {
        public StopLoadingHistory(object sender) : base(sender)
        {
        }

        public bool LoadMore { get; set; }
    }
}
