/*
 * Messenger message that carries a calendar date, set after construction, from its sender to
 * subscribers.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace Selnoren.Core.Messages
{
    public class CalendarDateSelectionMessageModel : MvxMessage
    {
        public DateTime DateTime { get; set; }

        public CalendarDateSelectionMessageModel(object sender) : base(sender)
        {
        }
    }
}
