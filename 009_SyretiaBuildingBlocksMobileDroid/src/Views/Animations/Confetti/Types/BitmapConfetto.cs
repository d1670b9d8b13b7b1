/*
 * Confetto that draws a fixed bitmap, using the bitmap's size as its own and rotating it about its
 * center.
 */
using Android.Graphics;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Animations.Confetti.Types
{
    public class BitmapConfetto : Confetto
    {
        private Bitmap _bitmap;
        private float _bitmapCenterX;
        private float _bitmapCenterY;

        /// <summary>
        /// The center is computed once in the constructor, the only place the bitmap is set; a
        /// 20×10 bitmap rotates about (10, 5).
        /// </summary>
        public BitmapConfetto(Bitmap bitmap)
        {
            _bitmap = bitmap;
            _bitmapCenterX = bitmap.Width / 2f;
            _bitmapCenterY = bitmap.Height / 2f;
        }

        public override int GetHeight()
        {
            return _bitmap.Height;
        }

        public override int GetWidth()
        {
            return _bitmap.Width;
        }

        protected override void DrawInternal(Canvas canvas, Matrix matrix, Paint paint, float x, float y, float rotation, float percentAnimated)
        {
            // PreTranslate followed by PreRotate applies the rotation about the center first and
            // the move to (x, y) after it, so the piece spins in place.
            matrix.PreTranslate(x, y);
            matrix.PreRotate(rotation, _bitmapCenterX, _bitmapCenterY);
            canvas.DrawBitmap(_bitmap, matrix, paint);
        }
    }
}
