/*
 * Builds the text and background paints for calendar cells and caches their text layouts, and does
 * the date math for a month grid. All paints are built once in the constructor from the
 * configuration's StyleSettings, so later style changes never reach an existing instance.
 * GetDayLayout and GetHeaderLayout pick a paint by cell state and memoize the resulting
 * StaticLayout per text and state. GetDates lists the dates of the whole weeks covering a month,
 * and GetShortestDayNames gives Monday-first column labels.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils
{
    public class CalendarUtility
    {
        private readonly CalendarConfiguration _configuration;

        /// <summary>
        /// Caches keyed by the displayed text plus the four state flags, e.g.
        /// "05|FalseFalseTrueFalse". Width is not in the key, so the first width requested for a
        /// key is the one kept.
        /// </summary>
        private ConcurrentDictionary<string, StaticLayout> _dateStaticLayouts;
        private ConcurrentDictionary<string, StaticLayout> _headerStaticLayouts;

        /// <summary>
        /// Date and header paints come in pairs per state: date paints use DateTextSize and
        /// DateTypeface, header paints use HeaderTextSize and HeaderTypeface.
        /// </summary>
        private TextPaint _dayPaint;
        private TextPaint _dayHeaderPaint;

        private TextPaint _todayDayPaint;
        private TextPaint _todayDayHeaderPaint;

        private TextPaint _disabledDayPaint;
        private TextPaint _disabledDayHeaderPaint;

        private TextPaint _outsideMonthDayPaint;
        private TextPaint _outsideMonthDayHeaderPaint;

        private TextPaint _selectedDayPaint;
        private TextPaint _selectedDayHeaderPaint;

        /// <summary>
        /// Background paints, one per cell state, exposed for the drawing code;
        /// MiddleBackgroundPaint takes SelectedRangeMiddleBackgroundColor.
        /// </summary>
        public Paint SelectedBackgroundPaint { get; private set; }

        public Paint DisabledBackgroundPaint { get; private set; }

        public Paint DefaultBackgroundPaint { get; private set; }

        public Paint OutsideMonthBackgroundPaint { get; private set; }

        public Paint MiddleBackgroundPaint { get; private set; }

        public CalendarUtility(CalendarConfiguration configuration, Context context)
        {
            _configuration = configuration;

            // Must run before any layout call, since it creates the caches that GetDayLayout and
            // GetHeaderLayout read.
            SetStyling(context);
        }

        /// <summary>
        /// Counts weeks from date's own weekday, Monday 1 through Sunday 7. It then takes the week
        /// for each seven-day step from date and keeps a week only if at least one of its dates has
        /// date's month.
        /// </summary>
        public List<DateTime> GetDates(DateTime date)
        {
            List<DateTime> result = new List<DateTime>();

            // Worked example: a 31-day month whose first day is a Sunday gives 7, and ceil((31 +
            // 7) / 7) = ceil(5.43) = 6 weeks; a 28-day month starting on Monday gives ceil(29 / 7)
            // = 5.
            var monthStartDayOfWeek = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
            var daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
            var weeksNeededForMonth = (int)Math.Ceiling((daysInMonth + monthStartDayOfWeek) / (double)7);

            for (int j = 0; j < weeksNeededForMonth; j++)
            {
                var weekDates = date.Date.AddDays(j * 7).GetWeekDates();

                // Keeps a week when any of its dates shares date's month number, so a week lying
                // wholly in another month is dropped; only Month is compared, not Year.
                if (!weekDates.All(x => x.Month != date.Month))
                {
                    result.AddRange(weekDates);
                }
            }

            return result;
        }

        /// <summary>
        /// Always Monday through Sunday, matching the Monday-first numbering in GetDates; these are
        /// the culture's abbreviated names, whatever its FirstDayOfWeek is.
        /// </summary>
        public List<string> GetShortestDayNames(CultureInfo cultureInfo)
        {
            return new List<string>
            {
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Monday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Tuesday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Wednesday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Thursday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Friday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Saturday),
                cultureInfo.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek.Sunday)
            };
        }

        /// <summary>
        /// Returns the day-of-month text as a centred StaticLayout of the given width. Paint
        /// precedence is selected, then disabled, then outside month, then today, then default. So
        /// a selected day that is also today uses the selected colour.
        /// </summary>
        public StaticLayout GetDayLayout(DateTime date, int width, bool isDisabled, bool isOutsideMonth, bool isToday, bool isSelected)
        {
            // Key is the two-digit day plus flags, e.g. "05|FalseFalseTrueFalse" for the 5th when
            // only today is set; the same day number in any month shares one cached layout.
            return _dateStaticLayouts.GetOrAdd($"{date:dd}|{isDisabled}{isOutsideMonth}{isToday}{isSelected}", key =>
            {
                // Only the text before '|' is drawn; the flag part just separates cache entries.
                string[] stringSplitted = key.Split('|');
                Rect rectangle = new Rect();
                TextPaint paintDay;

                if (isSelected)
                {
                    paintDay = _selectedDayPaint;
                }
                else if (isDisabled)
                {
                    paintDay = _disabledDayPaint;
                }
                else if (isOutsideMonth)
                {
                    paintDay = _outsideMonthDayPaint;
                }
                else if (isToday)
                {
                    paintDay = _todayDayPaint;
                }
                else
                {
                    paintDay = _dayPaint;
                }

                paintDay.GetTextBounds(stringSplitted[0], 0, stringSplitted[0].Length, rectangle);

                return new StaticLayout(stringSplitted[0], paintDay, width, Layout.Alignment.AlignCenter, 0f, 0f, false);
            });
        }

        /// <summary>
        /// Same scheme as GetDayLayout, but the text is the weekday abbreviation from
        /// ToString("ddd") in the configured culture, drawn with the header paints.
        /// </summary>
        public StaticLayout GetHeaderLayout(DateTime date, int width, bool isDisabled, bool isOutsideMonth, bool isToday, bool isSelected)
        {
            // The culture-formatted weekday forms the key, e.g. "Mon|FalseFalseFalseFalse" in an
            // English culture, so each weekday and state is built once.
            return _headerStaticLayouts.GetOrAdd($"{date.ToString("ddd", _configuration.Culture)}|{isDisabled}{isOutsideMonth}{isToday}{isSelected}", key =>
            {
                string[] stringSplitted = key.Split('|');
                Rect rectangle = new Rect();
                TextPaint paintHeader;

                if (isSelected)
                {
                    paintHeader = _selectedDayHeaderPaint;
                }
                else if (isDisabled)
                {
                    paintHeader = _disabledDayHeaderPaint;
                }
                else if (isOutsideMonth)
                {
                    paintHeader = _outsideMonthDayHeaderPaint;
                }
                else if (isToday)
                {
                    paintHeader = _todayDayHeaderPaint;
                }
                else
                {
                    paintHeader = _dayHeaderPaint;
                }

                paintHeader.GetTextBounds(stringSplitted[0], 0, stringSplitted[0].Length, rectangle);

                return new StaticLayout(stringSplitted[0], paintHeader, width, Layout.Alignment.AlignCenter, 0f, 0f, false);
            });
        }

        /// <summary>
        /// Creates both caches and all paints from StyleSettings; each text size passes through
        /// ConvertToPx once and is shared by every paint of its kind.
        /// </summary>
        private void SetStyling(Context context)
        {
            _dateStaticLayouts = new ConcurrentDictionary<string, StaticLayout>();
            _headerStaticLayouts = new ConcurrentDictionary<string, StaticLayout>();

            var dateTextSize = context.ConvertToPx(_configuration.StyleSettings.DateTextSize);
            var headerTextSize = context.ConvertToPx(_configuration.StyleSettings.HeaderTextSize);

            _dayPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DefaultTextColor,
                TextSize = dateTextSize,
            };
            _dayPaint.SetTypeface(_configuration.StyleSettings.DateTypeface);

            _dayHeaderPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DefaultTextColor,
                TextSize = headerTextSize,
            };
            _dayHeaderPaint.SetTypeface(_configuration.StyleSettings.HeaderTypeface);

            _todayDayPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.TodayTextColor,
                TextSize = dateTextSize,
            };
            _todayDayPaint.SetTypeface(_configuration.StyleSettings.DateTypeface);

            _todayDayHeaderPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.TodayTextColor,
                TextSize = headerTextSize,
            };
            _todayDayHeaderPaint.SetTypeface(_configuration.StyleSettings.HeaderTypeface);

            _disabledDayPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DisabledTextColor,
                TextSize = dateTextSize
            };
            _disabledDayPaint.SetTypeface(_configuration.StyleSettings.DateTypeface);

            _disabledDayHeaderPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DisabledTextColor,
                TextSize = headerTextSize
            };
            _disabledDayHeaderPaint.SetTypeface(_configuration.StyleSettings.HeaderTypeface);

            _outsideMonthDayHeaderPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.OutsideMonthTextColor,
                TextSize = headerTextSize
            };
            _outsideMonthDayHeaderPaint.SetTypeface(_configuration.StyleSettings.HeaderTypeface);

            _outsideMonthDayPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.OutsideMonthTextColor,
                TextSize = dateTextSize
            };
            _outsideMonthDayPaint.SetTypeface(_configuration.StyleSettings.DateTypeface);

            _selectedDayHeaderPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.SelectedTextColor,
                TextSize = headerTextSize
            };
            _selectedDayHeaderPaint.SetTypeface(_configuration.StyleSettings.HeaderTypeface);

            _selectedDayPaint = new TextPaint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.SelectedTextColor,
                TextSize = dateTextSize
            };
            _selectedDayPaint.SetTypeface(_configuration.StyleSettings.DateTypeface);

            // Background paints carry only a colour and are anti-aliased like the text paints.
            SelectedBackgroundPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.SelectedBackgroundColor
            };

            DisabledBackgroundPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DisabledBackgroundColor
            };

            DefaultBackgroundPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.DefaultBackgroundColor
            };

            OutsideMonthBackgroundPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.OutsideMonthBackgroundColor
            };

            MiddleBackgroundPaint = new Paint(PaintFlags.AntiAlias)
            {
                Color = _configuration.StyleSettings.SelectedRangeMiddleBackgroundColor
            };
        }
    }
}
