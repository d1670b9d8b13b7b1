/*
 * Animates a TextView's text size or text color between two values with a ValueAnimator, applying
 * each animated frame to the view; both animations default to 150 ms.
 */
using Android.Animation;
using Android.Util;
using Android.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class TextViewExtensions
    {
        public static void UpdateTextSize(this TextView textView, float fromSize, float toSize, int duration = 150)
        {
            // Sizes are applied in pixels, so fromSize and toSize must be pixel values, not sp.
            var animation = ValueAnimator.OfFloat(fromSize, toSize);
            animation.SetDuration(duration);
            animation.Update += (s, e) =>
            {
                textView.SetTextSize(ComplexUnitType.Px, (float)e.Animation.AnimatedValue);
            };
            animation.Start();
        }

        public static void UpdateTextColor(this TextView textView, int fromColor, int toColor, int duration = 150)
        {
            // ArgbEvaluator blends alpha, red, green and blue separately, so the color moves
            // smoothly instead of stepping through raw integer values.
            var animation = ValueAnimator.OfObject(new ArgbEvaluator(), fromColor, toColor);
            animation.SetDuration(duration);
            animation.Update += (s, e) =>
            {
                textView.SetTextColor(new Android.Graphics.Color((int)e.Animation.AnimatedValue));
            };
            animation.Start();
        }
    }
}
