/*
 * Context helpers that resolve drawables, colors, dimensions, fonts and layouts through AppCompat
 * and AndroidX compatibility classes. They also convert units to pixels and render a drawable
 * resource into a bitmap, with GetBitmapFromDrawable building on GetDrawableCompat.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Content.Res;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.Graphics.Drawable;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class ContextExtensions
    {
        public static Drawable GetDrawableCompat(this Context context, int resourceId)
        {
            // Non-positive ids are treated as no resource and return null before any resource
            // lookup.
            if (resourceId <= 0)
            {
                return null;
            }
            return AppCompatResources.GetDrawable(context, resourceId);
        }

        public static Android.Graphics.Color GetColorCompat(this Context context, int resourceId)
        {
            int val = ContextCompat.GetColor(context, resourceId);
            return new Android.Graphics.Color(val);
        }

        public static float GetDimension(this Context context, int resourceId)
        {
            return context.Resources.GetDimension(resourceId);
        }

        /// <summary>
        /// Converts a value in the given unit, dp by default, to pixels using the display metrics;
        /// for example, 10 dp at a density of 2 gives 20 px.
        /// </summary>
        public static float ConvertToPx(this Context context, float value, ComplexUnitType type = ComplexUnitType.Dip)
        {
            return TypedValue.ApplyDimension(type, value, context.Resources.DisplayMetrics);
        }

        public static View CreateView(this Context context, int resourceId, ViewGroup root, bool attachToParent)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            return inflater.Inflate(resourceId, root, attachToParent);
        }

        /// <summary>
        /// Without attachToParent, the inflater attaches the view when root is non-null, and in
        /// that case it returns root rather than the inflated view.
        /// </summary>
        public static View CreateView(this Context context, int resourceId, ViewGroup root = null)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            return inflater.Inflate(resourceId, root);
        }

        public static LayoutInflater GetLayoutInflater(this Context context)
        {
            return (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public static Typeface GetTypeface(this Context context, int resourceId)
        {
            return ResourcesCompat.GetFont(context, resourceId);
        }
        
        /// <summary>
        /// The drawable is drawn into a new ARGB_8888 bitmap sized to its intrinsic width and
        /// height, with bounds set to cover the whole canvas.
        /// </summary>
        public static Bitmap GetBitmapFromDrawable(this Context context, int drawableId)
        {
            var drawable = GetDrawableCompat(context, drawableId);
            // Below API 21 the drawable is wrapped and mutated, so changes to it do not touch
            // state shared with other drawables from the same resource.
            if ((int)Build.VERSION.SdkInt < 21)
            {
                drawable = DrawableCompat.Wrap(drawable).Mutate();
            }

            Bitmap bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);

            return bitmap;
        }
    }
}
