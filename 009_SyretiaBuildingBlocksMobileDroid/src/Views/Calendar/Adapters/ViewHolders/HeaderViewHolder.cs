/*
 * Finds the month-header TextView in an inflated layout and applies the header style once, at
 * creation, so recycled holders keep it and binding only changes the text.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders
{
    public class HeaderViewHolder : RecyclerView.ViewHolder
    {
        public readonly TextView HeaderTextView;

        public HeaderViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public HeaderViewHolder(View itemView, CalendarConfiguration calendarConfiguration) : base(itemView)
        {
            HeaderTextView = itemView.FindViewById<TextView>(Resource.Id.tvBuildingBlockCalendarHeader);

            //Apply header style settings
            if (calendarConfiguration.StyleSettings.HeaderTypeface != null)
                HeaderTextView.SetTypeface(calendarConfiguration.StyleSettings.HeaderTypeface, TypefaceStyle.Normal);

            // The typeface is replaced only when one is configured, otherwise the layout's own
            // stays; the size is always set in scale-independent pixels from HeaderTextSize.
            HeaderTextView.SetTextSize(ComplexUnitType.Sp, calendarConfiguration.StyleSettings.HeaderTextSize);
        }
    }
}
