/*
 * Draws one calendar day cell: a fixed-height view whose background depends on whether the day is
 * disabled, outside the month or part of a selection, with the day text, and optionally a day-name
 * header above it, centred vertically. SetDate stores the item and the shared CalendarUtility, and
 * it must run before the first draw, because OnDraw dereferences both. SetSelectionPosition stores
 * the selection state and invalidates. Each draw rebuilds both text layouts from the current flags
 * and canvas width.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views
{
    public class CalendarDayView : View
    {
        /// <summary>
        /// Rebuilt on every OnDraw rather than cached, so a change in width or selection state is
        /// picked up on the next draw.
        /// </summary>
        private StaticLayout _dayLayout;
        private StaticLayout _dayHeaderLayout;

        private CalendarDateItem _calendarDateItem;
        private CalendarUtility _calendarUtility;

        private SelectionPosition _selectionPosition;

        protected CalendarDayView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CalendarDayView(Context context) : base(context)
        {
        }

        public CalendarDayView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CalendarDayView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The measured width is left to the parent; the height is always forced to exactly 40
        /// units converted by Context.ConvertToPx, whatever the parent asked for.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec((int) Context.ConvertToPx(40), MeasureSpecMode.Exactly));
        }

        /// <summary>
        /// No Invalidate here, unlike SetSelectionPosition, so the new date appears only on the
        /// next draw triggered elsewhere.
        /// </summary>
        public void SetDate(CalendarDateItem calendarDateItem, CalendarUtility calendarUtility)
        {
            _calendarDateItem = calendarDateItem;
            _calendarUtility = calendarUtility;
        }

        public void SetSelectionPosition(SelectionPosition position)
        {
            _selectionPosition = position;
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // The last argument tells the utility whether the day is selected in any way (Single,
            // Start, Middle or End), so it can style the text against a selected background.
            _dayLayout = _calendarUtility.GetDayLayout(_calendarDateItem.Date, canvas.Width, _calendarDateItem.IsDisabled, _calendarDateItem.IsOutsideMonth, _calendarDateItem.IsToday,
                _selectionPosition != SelectionPosition.None);
            _dayHeaderLayout = _calendarUtility.GetHeaderLayout(_calendarDateItem.Date, canvas.Width, _calendarDateItem.IsDisabled, _calendarDateItem.IsOutsideMonth, _calendarDateItem.IsToday,
                _selectionPosition != SelectionPosition.None);

            // Selection bands are inset 10 px from the top and bottom edges; a 100 px tall canvas
            // gives a band from y=10 to y=90.
            var height = canvas.Height - 10;
            var middleX = canvas.Width / 2;
            var middleY = canvas.Height / 2;
            // The circle is 24.5 px narrower than half the width on each side; for a 100 px wide
            // cell the radius is 50 - 24.5 = 25.5.
            var circleRadius = (canvas.Width / 2) - 24.5f;
            // Centres the text block vertically. With a header, the block is header plus day; for
            // example, a 120 px canvas with a 30 px header and a 40 px day gives 60 - 35 = 25. The
            // parts use integer division before the result is stored.
            var translateY = _calendarDateItem.HasDayName
                ? (canvas.Height / 2) - ((_dayHeaderLayout.Height + _dayLayout.Height) / 2)
                : (canvas.Height / 2) - (_dayLayout.Height / 2);

            // An unselected day gets a full-cell fill, and the disabled check takes priority over
            // outside-month.
            if (_selectionPosition == SelectionPosition.None)
            {
                if (_calendarDateItem.IsDisabled)
                {
                    canvas.DrawRect(new Rect(0, 0, canvas.Width, canvas.Height), _calendarUtility.DisabledBackgroundPaint);
                }
                else if (_calendarDateItem.IsOutsideMonth)
                {
                    canvas.DrawRect(new Rect(0, 0, canvas.Width, canvas.Height), _calendarUtility.OutsideMonthBackgroundPaint);
                }
                else
                {
                    canvas.DrawRect(new Rect(0, 0, canvas.Width, canvas.Height), _calendarUtility.DefaultBackgroundPaint);
                }
            }
            else
            {
                switch (_selectionPosition)
                {
                    // A single selected day is only a circle; the area around it is not filled.
                    case SelectionPosition.Single:
                        canvas.DrawCircle(middleX, middleY, circleRadius, _calendarUtility.SelectedBackgroundPaint);
                        break;
                    // A range start fills from the centre to the right edge behind its circle, so
                    // the band joins the next day's cell.
                    case SelectionPosition.Start:
                        canvas.DrawRect(new Rect(canvas.Width / 2, 10, canvas.Width, height), _calendarUtility.SelectedBackgroundPaint);
                        canvas.DrawCircle(middleX, middleY, circleRadius, _calendarUtility.SelectedBackgroundPaint);
                        break;
                    // Middle days get a full-width band without a circle, drawn with a separate
                    // paint from the start and end caps.
                    case SelectionPosition.Middle:
                        canvas.DrawRect(new Rect(0, 10, canvas.Width, height), _calendarUtility.MiddleBackgroundPaint);
                        break;
                    // A range end mirrors Start: the band runs from the left edge to the centre,
                    // behind the circle.
                    case SelectionPosition.End:
                        canvas.DrawRect(new Rect(0, 10, canvas.Width / 2, height), _calendarUtility.SelectedBackgroundPaint);
                        canvas.DrawCircle(middleX, middleY, circleRadius, _calendarUtility.SelectedBackgroundPaint);
                        break;
                }
            }

            // Text is drawn after the backgrounds so it sits on top. After the header is drawn,
            // the canvas is shifted down by the header's height so the day text lands directly
            // below it.
            if (_calendarDateItem.HasDayName)
            {
                canvas.Translate(0, translateY);
                _dayHeaderLayout.Draw(canvas);
                canvas.Translate(0, _dayHeaderLayout.Height);
                _dayLayout.Draw(canvas);
            }
            else
            {
                canvas.Translate(0, translateY);
                _dayLayout.Draw(canvas);
            }
        }
    }
}
