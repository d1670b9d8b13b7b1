/*
 * Messenger message carrying a single flag, IsShowMoreHidden, which stays false until set.
 */
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Messages
{
    public class ServiceMessageModel : MvxMessage
    {
        public ServiceMessageModel(object sender) : base(sender)
        {
        }

        public bool IsShowMoreHidden { get; set; }
    }
}
