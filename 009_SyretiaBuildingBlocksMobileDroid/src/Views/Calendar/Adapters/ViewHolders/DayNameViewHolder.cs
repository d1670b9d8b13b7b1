/*
 * Wraps an inflated day-name layout and keeps its TextView, found once by id, so binding only sets
 * the text; the JNI-handle constructor leaves NameTextView null.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders
{
    public class DayNameViewHolder : RecyclerView.ViewHolder
    {
        public readonly TextView NameTextView;

        public DayNameViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DayNameViewHolder(View itemView) : base(itemView)
        {
            NameTextView = itemView.FindViewById<TextView>(Resource.Id.tvBuildingBlockCalendarDayName);
        }
    }
}
