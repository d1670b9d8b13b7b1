/*
 * Serves an effectively endless run of months, mapping each RecyclerView position to a month
 * counted from the current one. Binding hands that month, the shared CalendarUtility and
 * CalendarConfiguration, and this adapter as the selection callback to the row's
 * MonthRecyclerView. When a date is picked, OnDateViewSelected stores a new selection object in
 * the shared configuration and reports the chosen dates to IOnDateSelected. It then rebinds every
 * row, so each month rebuilds its adapter from the updated configuration. Attaching to a
 * RecyclerView sets the scroll direction from the configuration.
 */
using System;
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.ItemDecorations;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters
{
    public class CalendarRecyclerAdapter : RecyclerView.Adapter, IDateViewSelected
    {
        private readonly IOnDateSelected _onDateSelected;
        private readonly CalendarUtility _calendarUtility;
        private readonly CalendarConfiguration _calendarConfiguration;
        /// <summary>
        /// int.MaxValue / 2 in integer division, the centre of ItemCount, so position MidPoint
        /// shows the current month with about a billion months of room on either side.
        /// </summary>
        private const int MidPoint = 1073741823;
        /// <summary>
        /// One pool shared by every month's inner RecyclerView, so day cells recycled in one month
        /// can be reused by another.
        /// </summary>
        private readonly RecyclerView.RecycledViewPool _viewPool = new RecyclerView.RecycledViewPool();

        public CalendarRecyclerAdapter(CalendarConfiguration calendarConfiguration, IOnDateSelected onDateSelected,
            CalendarUtility calendarUtility)
        {
            _onDateSelected = onDateSelected;
            _calendarUtility = calendarUtility;
            _calendarConfiguration = calendarConfiguration;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            CalendarViewHolder calendarViewHolder = (CalendarViewHolder)holder;
            // Worked example: position MidPoint + 2 gives offset 2, the first day of the month two
            // months from now; MidPoint - 1 gives last month.
            int offset = position - MidPoint;
            var dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(offset);
            calendarViewHolder.MonthRecyclerView.SetRecycledViewPool(_viewPool);
            // Keeps up to 100 recycled views of view type 0 in the shared pool; repeating this on
            // each bind only reapplies the same limit.
            calendarViewHolder.MonthRecyclerView.GetRecycledViewPool().SetMaxRecycledViews(0, 100);
            // Init installs a fresh inner adapter each time, which is how NotifyDataSetChanged
            // below makes visible months show the latest selection.
            calendarViewHolder.MonthRecyclerView.Init(dateTime, _calendarUtility, _calendarConfiguration, this, position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new CalendarViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.buildingblock_calendar_month, parent, false));
        }

        /// <summary>
        /// Reported as int.MaxValue so scrolling has no practical end; positions become months
        /// through MidPoint.
        /// </summary>
        public override int ItemCount => int.MaxValue;

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);

            if (_calendarConfiguration.CalendarOrientation == CalendarOrientation.Horizontal)
            {
                recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context, LinearLayoutManager.Horizontal, false));
                // PagerSnapHelper will not attach while a fling listener is already set, so any
                // earlier one is cleared first.
                recyclerView.SetOnFlingListener(null);

                // Removes only the first decoration, if any; the vertical branch below is what
                // adds a spacing decoration.
                if (recyclerView.ItemDecorationCount > 0)
                {
                    recyclerView.RemoveItemDecorationAt(0);
                }

                new PagerSnapHelper().AttachToRecyclerView(recyclerView);
            }
            else
            {
                recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context, LinearLayoutManager.Vertical, false));
                recyclerView.AddItemDecoration(new SpaceBetweenItemDecoration((int)recyclerView.Context.ConvertToPx(20f)));
                // Clearing the fling listener stops fling snapping from any snap helper attached
                // earlier.
                recyclerView.SetOnFlingListener(null);
            }
        }

        /// <summary>
        /// The switch follows the configured mode, not the argument's, so the argument must be that
        /// mode's class or the cast throws InvalidCastException. None and unknown modes return
        /// without storing, reporting or rebinding.
        /// </summary>
        public void OnDateViewSelected(ISelectionMode selectionMode, int position)
        {
            switch (_calendarConfiguration.SelectionMode.SelectionMode)
            {
                case SelectionMode.Single:
                    var singleMode = (SelectionModeSingle)selectionMode;

                    _calendarConfiguration.SelectionMode = new SelectionModeSingle(singleMode.SelectedDate);

                    // A cleared single selection is reported as null, not an empty list.
                    _onDateSelected?.OnDateSelected(singleMode.SelectedDate.HasValue
                        ? new System.Collections.Generic.List<DateTime> { singleMode.SelectedDate.Value }
                        : null);

                    break;
                case SelectionMode.Multiple:
                    var multipleMode = (SelectionModeMultiple)selectionMode;

                    // The dictionary instance is passed on, not copied; listeners get its values
                    // in the dictionary's enumeration order.
                    _calendarConfiguration.SelectionMode = new SelectionModeMultiple(multipleMode.Dates);

                    _onDateSelected?.OnDateSelected(multipleMode.Dates.Values.ToList());

                    break;
                case SelectionMode.Range:
                    var rangeMode = (SelectionModeRange)selectionMode;

                    // StartSet is not a constructor parameter, so it is copied separately to keep
                    // the range's in-progress state.
                    _calendarConfiguration.SelectionMode = new SelectionModeRange(rangeMode.StartDate, rangeMode.EndDate)
                    {
                        StartSet = rangeMode.StartSet
                    };

                    // Holds zero, one or two dates: start first, then end, each only when set.
                    var dates = new System.Collections.Generic.List<DateTime>();

                    if (rangeMode.StartDate.HasValue)
                    {
                        dates.Add(rangeMode.StartDate.Value);
                    }

                    if (rangeMode.EndDate.HasValue)
                    {
                        dates.Add(rangeMode.EndDate.Value);
                    }

                    _onDateSelected?.OnDateSelected(dates);

                    break;
                case SelectionMode.FixedRangeStart:
                    var fixedRangeSelectionModeState = (SelectionModeFixedRangeStart)selectionMode;

                    _calendarConfiguration.SelectionMode = new SelectionModeFixedRangeStart(
                        fixedRangeSelectionModeState.StartDate, fixedRangeSelectionModeState.EndDate);

                    // StartDate is not nullable, so the fixed start is always reported, followed
                    // by the end once chosen.
                    var datesFixedRange = new System.Collections.Generic.List<DateTime> { fixedRangeSelectionModeState.StartDate };

                    if (fixedRangeSelectionModeState.EndDate.HasValue)
                    {
                        datesFixedRange.Add(fixedRangeSelectionModeState.EndDate.Value);
                    }

                    _onDateSelected?.OnDateSelected(datesFixedRange);

                    break;
                case SelectionMode.None:
                default:
                    return;
            }

            NotifyDataSetChanged();
        }
    }
}
