/*
 * Holds one item view of the outer calendar list and finds the MonthRecyclerView inside it by id;
 * the JNI-handle constructor does no lookup and leaves that property null.
 */
using System;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders
{
    public class CalendarViewHolder : RecyclerView.ViewHolder
    {
        public MonthRecyclerView MonthRecyclerView { get; }

        public CalendarViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CalendarViewHolder(View itemView) : base(itemView)
        {
            MonthRecyclerView = itemView.FindViewById<MonthRecyclerView>(Resource.Id.buildingblock_calendar_monthrecyclerview);
        }
    }
}
