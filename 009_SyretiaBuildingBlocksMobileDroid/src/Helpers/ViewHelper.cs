/*
 * Builds Android drawables for buttons and surfaces: tinted drawables, filled rectangles with
 * optional rounded corners and stroke, and touch feedback around them. On API levels above 21 the
 * feedback is a RippleDrawable whose mask matches the shape. On older levels a StateListDrawable
 * swaps in a second drawable in the ripple colour while pressed or focused. The ripple builders
 * call the shape builders, and AddRipple calls GetTintDrawable for its fallback.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using AndroidX.Core.Graphics.Drawable;

namespace Syretia.BuildingBlocks.Mobile.Droid.Helpers
{
    public static class ViewHelper
    {
        /// <summary>
        /// Converts the packed ARGB int to a Color and delegates to the Color overload; null in
        /// gives null out.
        /// </summary>
        public static Drawable GetTintDrawable(Drawable drawable, int color, bool forceTint)
        {
            if (drawable == null)
            {
                return null;
            }

            return GetTintDrawable(drawable, new Color(color), forceTint);
        }

        public static Drawable GetTintDrawable(Drawable drawable, Color color, bool forceTint)
        {
            if (drawable == null)
            {
                return null;
            }

            // SrcIn keeps each pixel's alpha and replaces its colour, so the icon's outline is
            // kept while every visible pixel takes the given colour. The same instance that was
            // passed in is returned.
            if (forceTint)
            {
                drawable.ClearColorFilter();

                // We can only set forceTint on android api 22 or higher, so be safe and set the colorfilter manually
                drawable.Mutate().SetColorFilter(new PorterDuffColorFilter(color, PorterDuff.Mode.SrcIn));
                drawable.InvalidateSelf();
                return drawable;
            }

            // Without forceTint the tint goes onto a compat wrapper, so callers must use the
            // returned drawable rather than the one they passed.
            var tintDrawable = DrawableCompat.Wrap(drawable).Mutate();
            DrawableCompat.SetTint(tintDrawable, color);
            return tintDrawable;
        }

        public static Drawable GetRoundedDrawable(Color fillColor, float topLeft, float topRight, float bottomLeft, float bottomRight, Color? strokeColor, int? strokewidth)
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);
            drawable.SetColor(fillColor);

            // GradientDrawable takes four x/y radius pairs in the order top-left, top-right,
            // bottom-right, bottom-left, which is why bottomRight comes before bottomLeft. A
            // topLeft of 8 gives a first pair of 8,8.
            drawable.SetCornerRadii(new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft });

            // A stroke is added only when both colour and width are given; either one alone is
            // ignored.
            if (strokeColor.HasValue && strokewidth.HasValue)
            {
                drawable.SetStroke(strokewidth.Value, strokeColor.Value);
            }

            return drawable;
        }

        public static Drawable GetRoundedRippleDrawable(Color fillColor, Color rippleColor, Color? strokeColor, int? strokewidth, float topLeft, float topRight, float bottomLeft, float bottomRight)
        {
            if ((int)Build.VERSION.SdkInt > 21)
            {
                var drawable = GetRoundedDrawable(fillColor, topLeft, topRight, bottomLeft, bottomRight, strokeColor, strokewidth);
                // The mask has the same corner radii as the shape, so the ripple stays inside the
                // rounded outline.
                var maskDrawable = new ShapeDrawable(new RoundRectShape(new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft }, null, null));
                var rippleColors = ColorStateList.ValueOf(rippleColor);

                return new RippleDrawable(rippleColors, drawable, maskDrawable);
            }

            var stateListDrawable = new StateListDrawable();
            var rippleDrawable = GetRoundedDrawable(rippleColor, topLeft, topRight, bottomLeft, bottomRight, strokeColor, strokewidth);

            // States are matched in the order they were added, and the empty state set matches
            // anything, so the default must come last. Pressed and focused share one drawable
            // instance.
            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, rippleDrawable);
            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StateFocused }, rippleDrawable);
            stateListDrawable.AddState(new int[0], GetRoundedDrawable(fillColor, topLeft, topRight, bottomLeft, bottomRight, strokeColor, strokewidth));

            return stateListDrawable;
        }

        public static Drawable GetRectangularRippleDrawable(Color fillColor, Color rippleColor, Color? strokeColor, int? strokewidth)
        {
            if ((int)Build.VERSION.SdkInt > 21)
            {
                var maskDrawable = new ShapeDrawable(new RectShape());
                var rippleColors = ColorStateList.ValueOf(rippleColor);

                return new RippleDrawable(rippleColors, GetRectangularDrawable(fillColor, strokeColor, strokewidth), maskDrawable);
            }

            var stateListDrawable = new StateListDrawable();
            // Unlike the rounded fallback, the pressed and focused rectangle has no stroke.
            var rippleDrawable = GetRectangularDrawable(rippleColor, null, null);

            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, rippleDrawable);
            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StateFocused }, rippleDrawable);
            stateListDrawable.AddState(new int[0], GetRectangularDrawable(fillColor, strokeColor, strokewidth));

            return stateListDrawable;
        }

        public static Drawable GetRectangularDrawable(Color fillColor, Color? strokeColor, int? strokewidth)
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);
            drawable.SetColor(fillColor);

            if (strokeColor.HasValue && strokewidth.HasValue)
            {
                drawable.SetStroke(strokewidth.Value, strokeColor.Value);
            }

            return drawable;
        }

        public static Drawable AddRipple(Drawable defaultDrawable, Color rippleColor)
        {
            if ((int)Build.VERSION.SdkInt > 21)
            {
                // The mask is a plain rectangle, so the ripple covers the full bounds whatever the
                // shape of defaultDrawable.
                var maskDrawable = new ShapeDrawable(new RectShape());
                var rippleColors = ColorStateList.ValueOf(rippleColor);

                return new RippleDrawable(rippleColors, defaultDrawable, maskDrawable);
            }

            var stateListDrawable = new StateListDrawable();
            // GetTintDrawable with forceTint mutates and returns the instance it is given, so it
            // gets a copy and the default state keeps its own colours.
            var focusedDrawable = GetTintDrawable(defaultDrawable?.GetConstantState()?.NewDrawable()?.Mutate() ?? defaultDrawable, rippleColor, true);

            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, focusedDrawable);
            stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StateFocused }, focusedDrawable);
            stateListDrawable.AddState(new int[0], defaultDrawable);

            return stateListDrawable;
        }
    }
}
