/*
 * Wraps a packed ARGB integer in an Android Color value.
 */
using Android.Graphics;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class IntExtensions
    {
        public static Color ToColor(this int val)
        {
            return new Color(val);
        }
    }
}
