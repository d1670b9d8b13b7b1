/*
 * Wraps a CalendarDayView built in code and forwards date and selection-position updates to it,
 * letting the adapter bind day cells through this holder. Both calls reach the view stored by the
 * View-taking constructor; the JNI-handle constructor stores none, so calling them on such a
 * holder fails with a null reference.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders
{
    public class DayViewHolder : RecyclerView.ViewHolder
    {
        private CalendarDayView _calendarDayView;

        public DayViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DayViewHolder(CalendarDayView itemView, CalendarConfiguration calendarConfiguration) : base(itemView)
        {
            _calendarDayView = itemView;
        }

        /// <summary>
        /// CalendarDayView draws the date from the item using the given CalendarUtility.
        /// </summary>
        public void SetDate(CalendarDateItem item, CalendarUtility calendarUtility)
        {
            _calendarDayView.SetDate(item, calendarUtility);
        }

        public void SetSelectionPosition(SelectionPosition position)
        {
            _calendarDayView.SetSelectionPosition(position);
        }
    }
}
