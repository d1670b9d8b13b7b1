/*
 * Parses a hex color string into a Color, first adding the leading '#' that Color.ParseColor
 * requires when it is missing.
 */
using Android.Graphics;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class StringExtensions
    {
        public static Color ToColor(this string val)
        {
            if (!val.StartsWith("#"))
            {
                val = "#" + val;
            }
            return Color.ParseColor(val);
        }
    }
}
