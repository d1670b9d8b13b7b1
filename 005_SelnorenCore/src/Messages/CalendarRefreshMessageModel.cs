/*
 * Messenger message asking calendar subscribers to refresh. Whether to clear the selection is
 * fixed at construction, and DateTime can still be set afterwards.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace Selnoren.Core.Messages
{
    public class CalendarRefreshMessageModel : MvxMessage
    {
        public bool ClearSelection { get; }

        public DateTime DateTime { get; set; }

        public CalendarRefreshMessageModel(object sender, bool clearSelection) : base(sender)
        {
            ClearSelection = clearSelection;
        }

    }
}
