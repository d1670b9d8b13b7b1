/*
 * Colours, typefaces and text sizes for calendar cells; every colour and size has a default, while
 * typefaces start as null. CalendarUtility reads these once when constructed and passes the sizes
 * through ConvertToPx, so later changes do not affect an existing utility.
 */
using Android.Graphics;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public class StyleSettings
    {
        public Typeface DateTypeface { get; set; }

        public Typeface HeaderTypeface { get; set; }

        public Color DefaultTextColor { get; set; } = Color.Black;

        public Color SelectedTextColor { get; set; } = Color.White;

        public Color DisabledTextColor { get; set; } = Color.LightGray;

        public Color OutsideMonthTextColor { get; set; } = Color.Gray;

        public Color TodayTextColor { get; set; } = Color.Blue;

        public Color SelectedBackgroundColor { get; set; } = Color.DarkBlue;

        public Color SelectedRangeMiddleBackgroundColor { get; set; } = Color.DarkBlue;

        public Color DefaultBackgroundColor { get; set; } = Color.White;

        public Color OutsideMonthBackgroundColor { get; set; } = Color.White;

        public Color DisabledBackgroundColor { get; set; } = Color.White;

        public float DateTextSize { get; set; } = 14f;

        public float HeaderTextSize { get; set; } = 16f;
    }
}
