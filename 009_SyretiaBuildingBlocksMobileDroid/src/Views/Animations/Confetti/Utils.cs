/*
 * Shared drawing helpers for the confetti: a lazily created fill paint, a lazily created default
 * fade-out interpolator, and factories that render colored circle, square and triangle bitmaps.
 * GenerateConfettiBitmaps makes one bitmap per color for a named shape, or all three shapes per
 * color in the default case. Each factory sets the color on the one shared paint just before
 * drawing with it.
 */
using Android.Graphics;
using Android.Views.Animations;
using Java.Lang;
using System;
using System.Collections.Generic;
using Math = System.Math;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Animations.Confetti
{
    public static class Utils
    {

        /// <summary>
        /// Created on first use by PAINT and then reused by every bitmap factory.
        /// </summary>
        private static Paint _paint;
        private static Android.Views.Animations.IInterpolator _defaultAlphaInterpolator;

        public static Paint PAINT()
        {
            if (_paint == null)
            {
                _paint = new Paint();
                _paint.SetStyle(Paint.Style.Fill);
            }
            return _paint;
        }

        public static Android.Views.Animations.IInterpolator GetDefaultAlphaInterpolator()
        {
            if (_defaultAlphaInterpolator == null)
            {
                _defaultAlphaInterpolator = new DefaultAlphaInterpolator();
            }
            return _defaultAlphaInterpolator;
        }

        /// <summary>
        /// The list follows the order of the colors; in the default case each color adds a circle,
        /// a square and then a triangle, so two colors give six bitmaps.
        /// </summary>
        public static List<Bitmap> GenerateConfettiBitmaps(Color[] colors, int size, Shape shape)
        {
            List<Bitmap> toRet = new List<Bitmap>();
            foreach (Color color in colors)
            {
                switch (shape)
                {
                    case Shape.CIRCLE:
                        toRet.Add(CreateCircleBitmap(color, size));
                        break;
                    case Shape.TRIANGLE:
                        toRet.Add(CreateTriangleBitmap(color, size));
                        break;
                    case Shape.SQUARE:
                        toRet.Add(CreateSquareBitmap(color, size));
                        break;
                    default:
                        toRet.Add(CreateCircleBitmap(color, size));
                        toRet.Add(CreateSquareBitmap(color, size));
                        toRet.Add(CreateTriangleBitmap(color, size));
                        break;
                }
            }
            return toRet;
        }

        public static Bitmap CreateCircleBitmap(Color color, int size)
        {
            // A new ARGB_8888 bitmap starts fully transparent, so only the drawn shape shows; the
            // circle has radius size/2 and touches all four edges.
            Bitmap bitmap = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            PAINT().Color = color;
            float hSize = size / 2f;
            canvas.DrawCircle(hSize, hSize, hSize, PAINT());
            return bitmap;
        }

        public static Bitmap CreateSquareBitmap(Color color, int size)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            PAINT().Color = color;
            // The closed path covers the whole bitmap, so the square fills it edge to edge.
            Path path = new Android.Graphics.Path();
            path.MoveTo(0, 0);
            path.LineTo(size, 0);
            path.LineTo(size, size);
            path.LineTo(0, size);
            path.Close();
            canvas.DrawPath(path, PAINT());
            return bitmap;
        }

        public static Bitmap CreateTriangleBitmap(Color color, int size)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            PAINT().Color = color;
            Path path = new Android.Graphics.Path();
            // tx is size times tan 15°, about 0.268 × size; for size 100 the corners are (0,0),
            // (100,26.8) and (26.8,100), a thin triangle symmetric about the diagonal.
            float tx = (float)Math.Tan(15 * (float)Math.PI / 180) * size;
            path.MoveTo(0, 0);
            path.LineTo(size, tx);
            path.LineTo(tx, size);
            path.Close();
            canvas.DrawPath(path, PAINT());
            return bitmap;
        }

        /// <summary>
        /// Keeps full opacity for the first 90% of the input range, then fades linearly to zero
        /// over the last 10%; input 0.95 gives 1 − 0.05 × 10 = 0.5, and input 1 gives 0.
        /// </summary>
        public class DefaultAlphaInterpolator : Java.Lang.Object, Android.Views.Animations.IInterpolator
        {
            public float GetInterpolation(float input)
            {
                if (input >= 0.9f)
                {
                    return 1f - ((input - 0.9f) * 10);
                }
                return 1f;
            }
        }
    }
}
