/*
 * Builds a flat list of cells for one month and feeds it to a RecyclerView laid out as a
 * seven-column grid. The list holds an optional month header, an optional row of day names, then
 * one cell per date from CalendarUtility.GetDates. Each cell's runtime type picks the view type,
 * which picks the holder that is created and how it is bound. Binding a date cell paints its
 * selection from the shared CalendarConfiguration.SelectionMode. It also attaches a click listener
 * that changes that same selection object in place and reports it, with this adapter's position,
 * through IDateViewSelected. Listeners capture values computed at bind time, so they act on the
 * selection as it stood when the cell was last bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters
{
    public class MonthRecyclerAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Shared configuration whose SelectionMode object is changed in place by the click
        /// listeners, so every adapter holding the same configuration sees the change.
        /// </summary>
        private readonly CalendarConfiguration _configuration;

        private readonly IDateViewSelected _onDateViewSelected;
        /// <summary>
        /// Passed unchanged with every selection callback to identify which adapter raised it.
        /// </summary>
        private readonly int _adapterPosition;

        /// <summary>
        /// Cells in display order, so a list index equals an adapter position; element types are
        /// mixed and are told apart by exact runtime type.
        /// </summary>
        private readonly List<object> _calendarItemList;
        private readonly CalendarUtility _calendarUtility;
        /// <summary>
        /// Only its Month is compared against each generated day to tell dates outside this month;
        /// the year is not checked.
        /// </summary>
        private DateTime _yearMonthDate;

        public MonthRecyclerAdapter(DateTime yearMonth, CalendarUtility calendarUtility, CalendarConfiguration configuration, IDateViewSelected onDateViewSelected,
            int adapterPosition)
        {
            _yearMonthDate = yearMonth;
            _configuration = configuration;
            _onDateViewSelected = onDateViewSelected;
            _adapterPosition = adapterPosition;
            _calendarItemList = new List<object>();
            _calendarUtility = calendarUtility;
            Init();
        }

        private void Init()
        {
            // Added first, so when enabled the header is position 0.
            if (_configuration.IncludeMonthHeader)
            {
                _calendarItemList.Add(new CalendarHeaderItem(_yearMonthDate));
            }

            // A single row of day names is used only when date cells do not carry their own
            // per-day header.
            if (!_configuration.HasHeaderPerDay)
            {
                //Add day names
                _calendarUtility.GetShortestDayNames(_configuration.Culture).ForEach(name => _calendarItemList.Add(new CalendarDayNameItem(name)));
            }

            //Add calendar items
            foreach (var day in _calendarUtility.GetDates(_yearMonthDate))
            {
                // In vertical orientation, neighbouring-month dates that GetDates returns become
                // blank cells; otherwise they stay as date items flagged as outside the month.
                if (_configuration.CalendarOrientation == CalendarOrientation.Vertical && day.Month != _yearMonthDate.Month)
                {
                    //Add empty item for days outside the month
                    _calendarItemList.Add(new CalendarEmptyItem());
                }
                else
                {
                    // Arguments are the date, the per-day header flag, the outside-month flag, the
                    // disabled flag and the today flag. Disabled holds when the day is before
                    // MinDate, after MaxDate or among BlockedDates, all compared by calendar day
                    // only; a MinDate at 14:00 on the tenth still leaves the tenth enabled.
                    // "Today" is read once while the list is built, so it does not move past
                    // midnight.
                    _calendarItemList.Add(new CalendarDateItem(
                        day.Date,
                        _configuration.HasHeaderPerDay,
                        day.Month != _yearMonthDate.Month,
                        (_configuration.MinDate != null && day.Date < _configuration.MinDate.Value.Date) ||
                        (_configuration.MaxDate != null && day.Date > _configuration.MaxDate.Value.Date) ||
                        _configuration.BlockedDates.Any(x => x.Date == day.Date),
                        day.Date == DateTime.Now.Date
                    ));
                }
            }
        }

        public override int ItemCount => _calendarItemList.Count;

        /// <summary>
        /// Any view type other than Empty, Day or Header falls through to the day-name holder. Day
        /// cells are built in code, while header and day-name cells are inflated with attachToRoot
        /// false because the RecyclerView attaches them itself.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == (int) ViewType.Empty)
                return new EmptyViewHolder(new View(parent.Context));
            if (viewType == (int) ViewType.Day)
                return new DayViewHolder(new Views.CalendarDayView(parent.Context), _configuration);
            if (viewType == (int) ViewType.Header)
                return new HeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.buildingblock_calendar_header, parent, false), _configuration);

            return new DayNameViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.buildingblock_calendar_dayname, parent, false));
        }

        /// <summary>
        /// Exact type equality, not "is", so a subclass of one of these items would be treated as a
        /// day name.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = _calendarItemList[position];

            if (item.GetType() == typeof(CalendarEmptyItem))
                return (int) ViewType.Empty;
            if (item.GetType() == typeof(CalendarDateItem))
                return (int) ViewType.Day;
            if (item.GetType() == typeof(CalendarHeaderItem))
                return (int) ViewType.Header;

            return (int) ViewType.DayNames;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Reuses GetItemViewType so the casts below match the holder type OnCreateViewHolder
            // made for this position.
            var viewType = (ViewType) GetItemViewType(position);

            // Blank cells carry no data to bind.
            if (viewType == ViewType.Empty) return;

            // bind item header
            if (viewType == ViewType.Header)
            {
                var headerViewHolder = (HeaderViewHolder) holder;
                var header = (CalendarHeaderItem) _calendarItemList[position];
                // Month name and four-digit year, formatted with the configured culture.
                headerViewHolder.HeaderTextView.Text = header.Date.ToString("MMMM yyyy", _configuration.Culture);

                return;
            }

            if (viewType == ViewType.DayNames)
            {
                var dayNameViewHolder = (DayNameViewHolder) holder;
                var day = (CalendarDayNameItem) _calendarItemList[position];
                dayNameViewHolder.NameTextView.Text = day.Name;
                return;
            }

            var dayViewHolder = (DayViewHolder) holder;
            var item = (CalendarDateItem) _calendarItemList[position];

            // The yyyyMMdd string serves as the key in multiple-selection mode, and its integer
            // form lets dates compare in chronological order, because digits run from year to day.
            var currentDateString = item.Date.ToString("yyyyMMdd");
            var currentDateInt = int.Parse(currentDateString);

            // Holders are recycled, so the listener and selection are cleared before binding;
            // otherwise a reused view could keep another day's click action or highlight.
            dayViewHolder.ItemView.SetOnClickListener(null);
            dayViewHolder.SetDate(item, _calendarUtility);
            dayViewHolder.SetSelectionPosition(SelectionPosition.None);

            // For any other selection mode the cell stays unhighlighted and has no click listener.
            switch (_configuration.SelectionMode.SelectionMode)
            {
                case SelectionMode.Single:
                {
                    //Get the selected date to determine whether to set
                    //selection on the date the view is bound to
                    var selectedDate = ((SelectionModeSingle) _configuration.SelectionMode).SelectedDate;
                    // 0 stands for "none": a real yyyyMMdd value is always positive, so it never
                    // equals 0.
                    var selectedDateInt = selectedDate == null ? 0 : int.Parse(selectedDate.Value.ToString("yyyyMMdd"));

                    var minDateInt = _configuration.MinDate == null ? 0 : int.Parse(_configuration.MinDate.Value.ToString("yyyyMMdd"));
                    var maxDateInt = _configuration.MaxDate == null ? 0 : int.Parse(_configuration.MaxDate.Value.ToString("yyyyMMdd"));

                    if (currentDateInt == selectedDateInt)
                    {
                        dayViewHolder.SetSelectionPosition(SelectionPosition.Single);
                    }

                    // Disabled days get no listener at all in single mode, so tapping them does
                    // nothing.
                    if (!item.IsDisabled)
                    {
                        dayViewHolder.ItemView.SetOnClickListener(new ClickListener(() =>
                        {
                            //Continue only if selected day isn't disabled
                            if ((minDateInt != 0 && currentDateInt < minDateInt) ||
                                (maxDateInt != 0 && currentDateInt > maxDateInt))
                                return;

                            //Access the selected mode single instance and set the select date
                            ((SelectionModeSingle) _configuration.SelectionMode).SelectedDate = item.Date;
                            // The selection has already been written into the shared mode object;
                            // the callback only reports it.
                            _onDateViewSelected.OnDateViewSelected(_configuration.SelectionMode, _adapterPosition);
                        }));
                    }
                }
                    break;

                case SelectionMode.Multiple:
                {
                    // Dictionary keyed by yyyyMMdd strings; the listener below adds and removes
                    // entries in this same instance.
                    var datesList = ((SelectionModeMultiple) _configuration.SelectionMode).Dates;

                    // AddDays rolls across month and year ends, so a selected first day of a month
                    // still links to the selected last day of the previous one.
                    var beforeDateString = item.Date.AddDays(-1).ToString("yyyyMMdd");
                    var afterDateString = item.Date.AddDays(1).ToString("yyyyMMdd");

                    // With the ninth, tenth and eleventh selected, the tenth is Middle, the ninth
                    // Start and the eleventh End; a selected day with neither neighbour selected
                    // is Single.
                    if (datesList.ContainsKey(currentDateString))
                    {
                        //Day view date is selected

                        if (datesList.ContainsKey(beforeDateString) && datesList.ContainsKey(afterDateString))
                        {
                            //Date found in between, set middle
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Middle);
                        }
                        else if (datesList.ContainsKey(beforeDateString))
                        {
                            dayViewHolder.SetSelectionPosition(SelectionPosition.End);
                        }
                        else if (datesList.ContainsKey(afterDateString))
                        {
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Start);
                        }
                        else
                        {
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Single);
                        }
                    }

                    // Multiple mode attaches a toggle listener to every day; a tap on a disabled
                    // day changes nothing, as in the other modes.
                    dayViewHolder.ItemView.SetOnClickListener(new ClickListener(() =>
                    {
                        // The listener is attached to every day, so the disabled check has to
                        // happen at tap time.
                        if (item.IsDisabled)
                            return;

                        // Each tap toggles the day: selected days are removed, others are added
                        // under their yyyyMMdd key.
                        if (datesList.ContainsKey(currentDateString))
                        {
                            datesList.Remove(currentDateString);
                        }
                        else
                        {
                            datesList.Add(currentDateString, item.Date);
                        }

                        ((SelectionModeMultiple) _configuration.SelectionMode).Dates = datesList;
                        _onDateViewSelected.OnDateViewSelected(_configuration.SelectionMode, _adapterPosition);
                    }));

                    break;
                }

                case SelectionMode.Range:
                {
                    // This is the bound cell's own date as an integer, not the current selection.
                    var selectedDateInt = int.Parse(currentDateString);

                    var startDate = ((SelectionModeRange) _configuration.SelectionMode).StartDate;
                    var endDate = ((SelectionModeRange) _configuration.SelectionMode).EndDate;

                    var minDateInt = _configuration.MinDate == null ? 0 : int.Parse(_configuration.MinDate.Value.ToString("yyyyMMdd"));
                    var maxDateInt = _configuration.MaxDate == null ? 0 : int.Parse(_configuration.MaxDate.Value.ToString("yyyyMMdd"));

                    // Unset start or end becomes 0, which lies below every real date and drives
                    // the branches below.
                    var startDateInt = startDate == null ? 0 : int.Parse(startDate.Value.ToString("yyyyMMdd"));
                    var endDateInt = endDate == null ? 0 : int.Parse(endDate.Value.ToString("yyyyMMdd"));

                    // Only a start is chosen so far, so that single day is marked as the start.
                    if (endDateInt == 0 && selectedDateInt == startDateInt)
                    {
                        dayViewHolder.SetSelectionPosition(SelectionPosition.Start);
                    }
                    else if (endDateInt != 0 && selectedDateInt >= startDateInt && selectedDateInt <= endDateInt)
                    {
                        // When start and end fall on the same day, the start check wins and the
                        // cell shows Start.
                        if (selectedDateInt == startDateInt)
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Start);
                        else if (selectedDateInt == endDateInt)
                            dayViewHolder.SetSelectionPosition(SelectionPosition.End);
                        else
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Middle);
                    }

                    // Attached to every day, with the disabled and MinDate/MaxDate checks made at
                    // tap time. startDateInt and endDateInt are the values seen at bind time, so
                    // consecutive taps without a rebind both act on the old range.
                    dayViewHolder.ItemView.SetOnClickListener(new ClickListener(() =>
                    {
                        var rangeSelectionMode = (SelectionModeRange) _configuration.SelectionMode;

                        //Continue only if selected day isn't disabled
                        if (item.IsDisabled ||
                            (minDateInt != 0 && selectedDateInt < minDateInt) ||
                            (maxDateInt != 0 && selectedDateInt > maxDateInt))
                            return;

                        // With start on the fifth and no end, tapping the ninth sets the end,
                        // because 9 exceeds the end value 0. Tapping the seventh then moves the
                        // end and clears StartSet, and tapping the sixth next moves the start and
                        // sets StartSet, so taps inside the range alternate between ends. A tap
                        // before the start always moves the start.
                        if (startDateInt == 0)
                        {
                            //Set start date
                            rangeSelectionMode.StartDate = item.Date;
                            rangeSelectionMode.StartSet = true;
                        }
                        else
                        {
                            //Start date already set
                            if (selectedDateInt < startDateInt)
                            {
                                //Range start date changed
                                rangeSelectionMode.StartDate = item.Date;
                                rangeSelectionMode.StartSet = true;
                            }
                            else if (selectedDateInt > endDateInt)
                            {
                                // A tap past the current end extends the range and leaves StartSet
                                // as it was.
                                rangeSelectionMode.EndDate = item.Date;
                            }
                            else if (rangeSelectionMode.StartSet)
                            {
                                //Update the end date
                                ((SelectionModeRange) _configuration.SelectionMode).EndDate = item.Date;
                                rangeSelectionMode.StartSet = false;
                            }
                            else
                            {
                                //Update the start date
                                ((SelectionModeRange) _configuration.SelectionMode).StartDate = item.Date;
                                rangeSelectionMode.StartSet = true;
                            }
                        }

                        _onDateViewSelected.OnDateViewSelected(_configuration.SelectionMode, _adapterPosition);
                    }));

                    break;
                }

                // In this mode the start is fixed and always present; taps only choose the end.
                case SelectionMode.FixedRangeStart:
                {
                    var startDate = ((SelectionModeFixedRangeStart) _configuration.SelectionMode).StartDate;
                    var endDate = ((SelectionModeFixedRangeStart) _configuration.SelectionMode).EndDate;
                    var maxDate = _configuration.MaxDate;

                    var selectedDateInt = int.Parse(currentDateString);
                    var maxDateInt = maxDate == null ? 0 : int.Parse(maxDate.Value.ToString("yyyyMMdd"));

                    var startDateInt = int.Parse(startDate.ToString("yyyyMMdd"));
                    var endDateInt = endDate == null ? 0 : int.Parse(endDate.Value.ToString("yyyyMMdd"));

                    if (endDate == null && selectedDateInt == startDateInt)
                    {
                        dayViewHolder.SetSelectionPosition(SelectionPosition.Start);
                    }
                    else if (endDate != null && selectedDateInt >= startDateInt && selectedDateInt <= endDateInt)
                    {
                        if (selectedDateInt == startDateInt)
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Start);
                        else if (selectedDateInt == endDateInt)
                            dayViewHolder.SetSelectionPosition(SelectionPosition.End);
                        else
                            dayViewHolder.SetSelectionPosition(SelectionPosition.Middle);
                    }

                    if (!item.IsDisabled)
                    {
                        // Only enabled days strictly after the start, and not after MaxDate when
                        // one is set, become clickable. With start on the fifth and MaxDate on the
                        // twentieth, the sixth through the twentieth respond, and the start day
                        // itself does not.
                        if ((selectedDateInt > startDateInt && maxDateInt == 0) || (selectedDateInt > startDateInt && selectedDateInt <= maxDateInt))
                        {
                            dayViewHolder.ItemView.SetOnClickListener(new ClickListener(() =>
                            {
                                //Set end date
                                ((SelectionModeFixedRangeStart) _configuration.SelectionMode).EndDate = item.Date;
                                // The end date is written into the shared mode object before it is
                                // reported.
                                _onDateViewSelected.OnDateViewSelected(_configuration.SelectionMode, _adapterPosition);
                            }));
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// The adapter installs its own layout manager on attach, so whichever RecyclerView hosts
        /// it always gets this grid.
        /// </summary>
        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            // Seven columns, one per weekday; SpanLookUp receives this adapter so span sizes can
            // depend on the item at each position.
            var mLayoutManager = new GridLayoutManager(recyclerView.Context, 7);
            mLayoutManager.SetSpanSizeLookup(new SpanLookUp(this));
            recyclerView.SetLayoutManager(mLayoutManager);
        }

        /// <summary>
        /// An out-of-range position returns null instead of throwing, so callers must check for
        /// null.
        /// </summary>
        public object GetItem(int pos)
        {
            if (pos < 0 || pos >= _calendarItemList.Count)
                return null;

            return _calendarItemList[pos];
        }
    }
}
