/*
 * Shows a scrolling calendar of months as a RecyclerView. Callers set the public properties first
 * and then call Init, which copies them into a CalendarConfiguration and builds the adapter. It
 * then scrolls to position 1073741823, which ScrollToDate treats as the month of DateTime.Now.
 * Update rebuilds the adapter from the current properties and reuses the orientation, month-header
 * flag and selection mode from the previous configuration. In vertical orientation, OnMeasure
 * sizes the list to its tallest month page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views
{
    [Register("Syterel.CalendarView")]
    public class CalendarView : RecyclerView
    {
        private CalendarConfiguration _configuration;

        /// <summary>
        /// Largest child height seen so far; it is never reset, so the vertical height can only
        /// grow.
        /// </summary>
        private int _height = 0;

        public bool IncludeMonthHeader { get; set; }

        public DateTime? MinDate { get; set; }

        public DateTime? MaxDate { get; set; }

        public List<DateTime> BlockedDates { get; set; }

        /// <summary>
        /// Like the other public properties, this is read only when Init or Update builds a
        /// configuration; changing it later has no effect until Update is called.
        /// </summary>
        public StyleSettings StyleSettings { get; set; } = new StyleSettings();

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        public bool HasHeaderPerDay { get; set; } = true;

        public IOnDateSelected OnDateSelected { get; set; }

        protected CalendarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CalendarView(Context context) : base(context)
        {
        }

        public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CalendarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// A fixed-range-start selection mode overrides MinDate with its start date, so no day
        /// before the range start can be chosen.
        /// </summary>
        public void Init(CalendarOrientation calendarOrientation, ISelectionMode selectionMode)
        {
            if (selectionMode is SelectionModeFixedRangeStart selectionModeFixedRangeStart)
            {
                MinDate = selectionModeFixedRangeStart.StartDate;
            }

            Init(new CalendarConfiguration(StyleSettings, Culture, calendarOrientation, IncludeMonthHeader, selectionMode, HasHeaderPerDay, MinDate, MaxDate, BlockedDates));
        }

        /// <summary>
        /// Replaces the whole adapter each time, so any scroll position is discarded and the list
        /// jumps back to the starting position. The view keeps 12 item views cached off screen, and
        /// HasFixedSize tells the RecyclerView that adapter changes do not resize the list itself.
        /// </summary>
        private void Init(CalendarConfiguration calendarConfiguration)
        {
            _configuration = calendarConfiguration;
            SetItemViewCacheSize(12);
            HasFixedSize = true;
            SetAdapter(new CalendarRecyclerAdapter(calendarConfiguration, OnDateSelected, new CalendarUtility(calendarConfiguration, Context)));
            ScrollToPosition(1073741823);
        }

        #region Public Methods

        /// <summary>
        /// Requires Init to have run first, because it reads _configuration.
        /// </summary>
        public void Update()
        {
            if (_configuration.SelectionMode is SelectionModeFixedRangeStart selectionModeFixedRangeStart)
            {
                MinDate = selectionModeFixedRangeStart.StartDate;
            }

            Init(new CalendarConfiguration(StyleSettings, Culture, _configuration.CalendarOrientation, _configuration.IncludeMonthHeader, _configuration.SelectionMode, HasHeaderPerDay, MinDate, MaxDate,
                BlockedDates));
        }

        /// <summary>
        /// The position is offset by whole months from the current month; for example, a date two
        /// years and three months earlier gives 24 + 3 = 27, so position 1073741796. Later dates
        /// give a negative offset and a higher position.
        /// </summary>
        public void ScrollToDate(DateTime date)
        {
            ScrollToPosition(1073741823 - ((DateTime.Now.Year - date.Year) * 12 + DateTime.Now.Month - date.Month));
        }

        public void SmoothScrollToDate(DateTime date)
        {
            SmoothScrollToPosition(1073741823 - ((DateTime.Now.Year - date.Year) * 12 + DateTime.Now.Month - date.Month));
        }

        #endregion

        #region Override

        /// <summary>
        /// Reads _configuration, so Init must run before the first layout pass.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_configuration.CalendarOrientation == CalendarOrientation.Vertical)
            {
                // Up to five children are measured with an unspecified height to find their
                // natural height, and the list is then pinned to the tallest.
                for (var i = 0; i < Math.Min(ChildCount, 5); i++)
                {
                    var child = GetChildAt(i);
                    child.Measure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    var h = child.MeasuredHeight;
                    if (h > _height)
                        _height = h;
                }

                // If no children are attached yet, a fallback of 290 units converted by
                // Context.ConvertToPx is used.
                if (_height == 0)
                {
                    _height = (int) Context.ConvertToPx(290);
                }

                base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(_height, MeasureSpecMode.Exactly));
            }
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        #endregion
    }
}
