/*
 * A RecyclerView for one month. Init stores the shared configuration and installs a new
 * MonthRecyclerAdapter for the given month, utility, selection callback and outer position.
 * CalendarRecyclerAdapter calls Init on every bind, so each call replaces the previous adapter.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Java.Interop;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views
{
    /// <summary>
    /// Sets the Java-side class name Android uses for this view, for instance when it is referenced
    /// in layout XML.
    /// </summary>
    [Register("Syterel.MonthRecyclerView")]
    public class MonthRecyclerView : RecyclerView
    {
        public CalendarConfiguration CalendarConfiguration { get; private set; }

        /// <summary>
        /// Needed by Xamarin.Android to wrap an existing Java instance.
        /// </summary>
        protected MonthRecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public MonthRecyclerView(Context context)
            : base(context) { }

        public MonthRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs) { }

        public MonthRecyclerView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr) { }

        public void Init(DateTime yearMonth, CalendarUtility utility, CalendarConfiguration calendarConfiguration,
            IDateViewSelected onDateViewSelected, int adapterPosition)
        {
            CalendarConfiguration = calendarConfiguration;

            SetAdapter(new MonthRecyclerAdapter(yearMonth, utility, calendarConfiguration, onDateViewSelected, adapterPosition));
        }
    }
}
