/*
 * Checks the calendar's platform-free logic and three value converters without a device. The
 * GetDates cases fix the Monday-based week grid. The month-page tests build a MonthRecyclerAdapter
 * and read every position back through GetItem, checking item order, disabled days and days
 * outside the month. The selection tests drive CalendarRecyclerAdapter.OnDateViewSelected and
 * check both what the Recorder receives and what the configuration holds afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Text;
using Selnoren.Core.Enums;
using Selnoren.Droid.Shared.Converters;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;
using Xunit;

namespace Selnoren.Tests
{
    // The platform-free rules of 009's booking calendar and 006's value converters. CalendarUtility's
    // constructor builds Android paints, so it is made without running it; GetDates and
    // GetShortestDayNames use none of its fields.
    public class AndroidPartsTests
    {
        private static CalendarUtility Utility() => (CalendarUtility)RuntimeHelpers.GetUninitializedObject(typeof(CalendarUtility));

        /// <summary>
        /// Builds the configuration with default styles and the invariant culture, which is what
        /// makes the day names come out as "Mon" to "Sun". The date limits and blocked days are
        /// optional and default to none.
        /// </summary>
        private static CalendarConfiguration Config(CalendarOrientation orientation, bool header, ISelectionMode mode, bool headerPerDay = false,
            DateTime? min = null, DateTime? max = null, List<DateTime> blocked = null)
            => new CalendarConfiguration(new StyleSettings(), CultureInfo.InvariantCulture, orientation, header, mode, headerPerDay, min, max, blocked);

        /// <summary>
        /// Reads the adapter's whole item list in position order, 0 to ItemCount - 1, so tests can
        /// index it like the grid it fills.
        /// </summary>
        private static List<object> Items(MonthRecyclerAdapter adapter)
            => Enumerable.Range(0, adapter.ItemCount).Select(adapter.GetItem).ToList();

        /// <summary>
        /// Keeps every list handed to OnDateSelected, a null included, in call order, so a test can
        /// check both what was reported and how many times.
        /// </summary>
        private class Recorder : IOnDateSelected
        {
            public List<List<DateTime>> Calls { get; } = new List<List<DateTime>>();
            public void OnDateSelected(List<DateTime> dates) => Calls.Add(dates);
        }

        /// <summary>
        /// 1 February 2021 is a Monday and February has 28 days, so four weeks from 1 to 28
        /// February fit exactly. 1 August 2021 is a Sunday, so the grid starts back on Monday 26
        /// July, and six weeks (42 days) end on 5 September.
        /// </summary>
        [Theory]
        [InlineData(2021, 2, 4, 2021, 2, 1, 2021, 2, 28)]   // Monday start: the extra week counted (all of March) is dropped
        [InlineData(2021, 8, 6, 2021, 7, 26, 2021, 9, 5)]   // Sunday start counts as 7: six weeks, the last reaching into September
        public void GetDates_CoversTheMonthInWholeMondayWeeks(int year, int month, int weeks, int fy, int fm, int fd, int ly, int lm, int ld)
        {
            var dates = Utility().GetDates(new DateTime(year, month, 1));

            Assert.Equal(weeks * 7, dates.Count);
            Assert.Equal(new DateTime(fy, fm, fd), dates.First());
            Assert.Equal(new DateTime(ly, lm, ld), dates.Last());
            // Each date is the day after the one before it, so the grid has no gaps or repeats.
            Assert.All(dates.Zip(dates.Skip(1)), p => Assert.Equal(p.First.AddDays(1), p.Second));
        }

        [Fact]
        public void MonthPage_HeaderThenMondayFirstNamesThenDays_DisabledByDateOnlyLimitsAndBlockedDays()
        {
            // The limits and the blocked day carry times of day on purpose: 18:00 on the minimum
            // and 08:00 on the maximum would shut out those days if times were compared, so the
            // asserts below prove only the date part counts.
            var config = Config(CalendarOrientation.Horizontal, true, new SelectionModeSingle(null),
                min: new DateTime(2021, 3, 3, 18, 0, 0), max: new DateTime(2021, 3, 20, 8, 0, 0),
                blocked: new List<DateTime> { new DateTime(2021, 3, 10, 12, 0, 0) });
            var items = Items(new MonthRecyclerAdapter(new DateTime(2021, 3, 1), Utility(), config, null, 0));

            // With the month header on, position 0 is the header, positions 1 to 7 are the
            // Monday-first day names, and dates start at position 8.
            Assert.Equal(new DateTime(2021, 3, 1), Assert.IsType<CalendarHeaderItem>(items[0]).Date);
            Assert.Equal(new[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" },
                items.Skip(1).Take(7).Select(i => Assert.IsType<CalendarDayNameItem>(i).Name));

            // March 2021 runs Monday 1 March to Sunday 4 April: five weeks.
            var days = items.Skip(8).Select(i => Assert.IsType<CalendarDateItem>(i)).ToDictionary(d => d.Date);
            Assert.Equal(35, days.Count);
            Assert.True(days[new DateTime(2021, 3, 2)].IsDisabled);    // before MinDate
            Assert.False(days[new DateTime(2021, 3, 3)].IsDisabled);   // MinDate's day itself, its time ignored
            Assert.True(days[new DateTime(2021, 3, 10)].IsDisabled);   // blocked, its time ignored
            Assert.False(days[new DateTime(2021, 3, 20)].IsDisabled);  // MaxDate's day itself
            Assert.True(days[new DateTime(2021, 3, 21)].IsDisabled);   // after MaxDate
            Assert.False(days[new DateTime(2021, 3, 31)].IsOutsideMonth);
            Assert.True(days[new DateTime(2021, 4, 1)].IsOutsideMonth);
            // headerPerDay is left false, so no date cell carries its own day name.
            Assert.All(days.Values, d => Assert.False(d.HasDayName));
        }

        [Fact]
        public void MonthPage_VerticalBlanksOtherMonthsDays_HeaderPerDayDropsTheNameRow()
        {
            // April 2021 starts on a Thursday and ends on a Friday.
            var april = new DateTime(2021, 4, 1);
            // April 1 2021 is a Thursday, so its Monday-first week begins with three empty slots
            // for 29 to 31 March. The 30 dates follow at positions 3 to 32, and Friday 30 April
            // leaves two empty slots, giving 35 items with no day-name row.
            var vertical = Items(new MonthRecyclerAdapter(april, Utility(),
                Config(CalendarOrientation.Vertical, false, new SelectionModeNone(), headerPerDay: true), null, 0));

            Assert.Equal(35, vertical.Count);
            Assert.All(vertical.Take(3).Concat(vertical.Skip(33)), i => Assert.IsType<CalendarEmptyItem>(i));
            var first = Assert.IsType<CalendarDateItem>(vertical[3]);
            Assert.Equal(april, first.Date);
            Assert.True(first.HasDayName);

            // Laid out horizontally, the same month fills those leading slots with real March
            // dates flagged as outside the month instead of empty items.
            var horizontal = Items(new MonthRecyclerAdapter(april, Utility(),
                Config(CalendarOrientation.Horizontal, false, new SelectionModeNone(), headerPerDay: true), null, 0));
            var outside = Assert.IsType<CalendarDateItem>(horizontal[0]);
            Assert.Equal(new DateTime(2021, 3, 29), outside.Date);
            Assert.True(outside.IsOutsideMonth);
        }

        [Fact]
        public void DateViewSelected_BookingModes_ReportArrivalThenDeparture_OrNullWhenCleared()
        {
            var arrival = new DateTime(2021, 3, 5);
            var departure = new DateTime(2021, 3, 8);
            var recorder = new Recorder();

            // In single mode a chosen day is reported as a one-element list, and clearing it
            // reports null rather than an empty list.
            var config = Config(CalendarOrientation.Horizontal, true, new SelectionModeSingle(null));
            var adapter = new CalendarRecyclerAdapter(config, recorder, null);
            var single = new SelectionModeSingle(arrival);
            adapter.OnDateViewSelected(single, 0);
            adapter.OnDateViewSelected(new SelectionModeSingle(null), 0);
            Assert.Equal(new[] { arrival }, recorder.Calls[0]);
            Assert.Null(recorder.Calls[1]);
            // The configuration does not end up holding the very object that was passed in.
            Assert.NotSame(single, config.SelectionMode);

            // In fixed-range mode, the full pair is reported and its end date is written back into
            // the configuration's mode; with the end cleared, only the arrival is reported. The
            // same Recorder is reused, so these are calls 2 and 3.
            config = Config(CalendarOrientation.Horizontal, true, new SelectionModeFixedRangeStart(arrival, null));
            adapter = new CalendarRecyclerAdapter(config, recorder, null);
            adapter.OnDateViewSelected(new SelectionModeFixedRangeStart(arrival, departure), 0);
            Assert.Equal(departure, Assert.IsType<SelectionModeFixedRangeStart>(config.SelectionMode).EndDate);
            adapter.OnDateViewSelected(new SelectionModeFixedRangeStart(arrival, null), 0);
            Assert.Equal(new[] { arrival, departure }, recorder.Calls[2]);
            Assert.Equal(new[] { arrival }, recorder.Calls[3]);
        }

        [Fact]
        public void DateViewSelected_RangeKeepsWhichEndIsNext_NoneReportsNothing()
        {
            var start = new DateTime(2021, 3, 5);
            var recorder = new Recorder();
            var config = Config(CalendarOrientation.Horizontal, true, new SelectionModeRange(null, null));

            // A range with only its start set reports just the start, and the stored mode keeps
            // StartSet true and EndDate null, which records which end of the range comes next.
            new CalendarRecyclerAdapter(config, recorder, null).OnDateViewSelected(new SelectionModeRange(start, null) { StartSet = true }, 0);
            Assert.Equal(new[] { start }, recorder.Calls.Single());
            var stored = Assert.IsType<SelectionModeRange>(config.SelectionMode);
            Assert.True(stored.StartSet);
            Assert.Null(stored.EndDate);

            var none = new SelectionModeNone();
            config = Config(CalendarOrientation.Horizontal, true, none);
            // With no selection mode nothing is reported, and the configuration still holds its
            // original instance.
            new CalendarRecyclerAdapter(config, recorder, null).OnDateViewSelected(new SelectionModeNone(), 0);
            Assert.Single(recorder.Calls);
            Assert.Same(none, config.SelectionMode);
        }

        /// <summary>
        /// Decimal adds the decimal flag to the signed-number class that Integer gets; the two text
        /// kinds add a name or email variation to the text class.
        /// </summary>
        [Theory]
        [InlineData(InputTypeEnum.Decimal, InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal)]
        [InlineData(InputTypeEnum.Integer, InputTypes.ClassNumber | InputTypes.NumberFlagSigned)]  // Integer is Number
        [InlineData(InputTypeEnum.UserName, InputTypes.ClassText | InputTypes.TextVariationPersonName)]
        [InlineData(InputTypeEnum.Email, InputTypes.ClassText | InputTypes.TextVariationEmailAddress)]
        [InlineData(InputTypeEnum.Text, InputTypes.ClassText)]  // not listed: plain text keyboard
        public void InputTypeConverter_PicksTheKeyboardPerFieldKind(InputTypeEnum kind, InputTypes expected)
            => Assert.Equal(expected, new InputTypeConverter().Convert(kind, typeof(InputTypes), null, CultureInfo.InvariantCulture));

        [Fact]
        public void LoginAndErrorConverters_EmailKeyboardUnlessUserName_FirstErrorOrNull()
        {
            // false means the login is by email, so the email keyboard is chosen; true gives a
            // plain text keyboard.
            var keyboard = new IsUserNameLoginToInputTypeConverter();
            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationEmailAddress, keyboard.Convert(false, null, null, null));
            Assert.Equal(InputTypes.ClassText, keyboard.Convert(true, null, null, null));

            // Only the first message of the list is shown, and nothing when the list is null or
            // empty.
            var error = new ValidatableErrorTextConverter();
            Assert.Null(error.Convert(null, null, null, null));
            Assert.Null(error.Convert(new List<string>(), null, null, null));
            Assert.Equal("Required", error.Convert(new List<string> { "Required", "Too short" }, null, null, null));
        }
    }
}
