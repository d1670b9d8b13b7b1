/*
 * Returns a copy of a color with a new alpha, given either as an int from 0 to 255 or as a float
 * fraction.
 */
using Android.Graphics;
using AndroidX.Core.Graphics;
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class ColorExtensions
    {
        public static Color SetAlpha(this Color color, int alpha)
        {
            int alphaColor = ColorUtils.SetAlphaComponent(color, alpha);
            return new Color(alphaColor);
        }

        public static Color SetAlpha(this Color color, float alpha)
        {
            // The fraction is clamped to 0..1 and scaled with ceiling, so 0.5 gives ceil(127.5) =
            // 128.
            int a = (int)Math.Ceiling(255 * Math.Clamp(alpha, 0f, 1f));
            return color.SetAlpha(a);
        }
    }
}
