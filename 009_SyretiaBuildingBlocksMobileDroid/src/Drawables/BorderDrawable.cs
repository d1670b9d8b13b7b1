/*
 * Paints a bordered box. The optional background drawable is drawn inside the bounds, inset by the
 * four border widths. Then each side with a positive width is filled as its own trapezoid in its
 * own colour. Neighbouring trapezoids share a diagonal edge from each outer corner to the matching
 * inner corner, so each corner is split between two sides. The widths are fixed by the
 * constructor, while the four colour fields and the background can be changed afterwards and are
 * read on every Draw.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Syretia.BuildingBlocks.Mobile.Droid.Drawables
{
    public class BorderDrawable : Drawable
    {
        /// <summary>
        /// Read on each Draw call; black unless the caller assigns another colour.
        /// </summary>
        public Color LeftBorderColor = Color.Black;
        public Color RightBorderColor = Color.Black;
        public Color TopBorderColor = Color.Black;
        public Color BottomBorderColor = Color.Black;

        /// <summary>
        /// Reused across draws; Draw resets the path and reassigns the paint colour before each
        /// side.
        /// </summary>
        private Paint _paint;
        private Rect _rect;
        private Path _path;
        private Rect _backgroundRect;
        private Drawable _background;

        /// <summary>
        /// Widths are in the same units as the bounds. A side whose width is zero or less is not
        /// drawn, but its value still places the inner corners of the neighbouring sides.
        /// </summary>
        private int _leftBorderWidth;
        private int _rightBorderWidth;
        private int _topBorderWidth;
        private int _bottomBorderWidth;

        public BorderDrawable(Drawable background, int leftBorderWidth = 0, int rightBorderWidth = 0, int topBorderWidth = 0, int bottomBorderWidth = 0)
        {
            _paint = new Paint();
            _rect = new Rect();
            _path = new Path();
            _background = background;
            _leftBorderWidth = leftBorderWidth;
            _rightBorderWidth = rightBorderWidth;
            _topBorderWidth = topBorderWidth;
            _bottomBorderWidth = bottomBorderWidth;
        }

        /// <summary>
        /// Builds a border with no background; one can be supplied later through SetBackground.
        /// </summary>
        public BorderDrawable(int leftBorderWidth = 0, int rightBorderWidth = 0, int topBorderWidth = 0, int bottomBorderWidth = 0) : this(null, leftBorderWidth, rightBorderWidth, topBorderWidth, bottomBorderWidth)
        {
        }

        public override int Opacity
        {
            get
            {
                return 0;
            }
        }

        public override void Draw(Canvas canvas)
        {
            // Both rectangles start as copies of the current bounds. For bounds (0,0,100,50) with
            // left, right, top and bottom widths 4, 4, 2, 2, the inner rectangle becomes
            // (4,2,96,48).
            _rect = CopyBounds();
            _backgroundRect = CopyBounds();

            _backgroundRect.Left += _leftBorderWidth;
            _backgroundRect.Right -= _rightBorderWidth;
            _backgroundRect.Top += _topBorderWidth;
            _backgroundRect.Bottom -= _bottomBorderWidth;

            // Bounds hold the inner rectangle only while the background draws, and are set back to
            // the full rectangle straight after.
            Bounds = _backgroundRect;

            if (_background != null)
            {
                _background.Bounds = _backgroundRect;
                _background.Draw(canvas);
            }

            Bounds = _rect;

            // Solid fill with no dash or other path effect; anti-aliasing softens the diagonal
            // corner edges.
            _paint.SetPathEffect(null);
            _paint.SetStyle(Paint.Style.FillAndStroke);
            _paint.AntiAlias = true;
            _paint.StrokeWidth = 0;

            canvas.Save();

            if (_leftBorderWidth > 0)
            {
                // Left border
                _path.Reset();
                _paint.Color = LeftBorderColor;
                // With the example above, the left side is the polygon (0,0), (4,2), (4,48),
                // (0,50).
                _path.MoveTo(_rect.Left, _rect.Top);
                _path.LineTo(_rect.Left + _leftBorderWidth, _rect.Top + _topBorderWidth);
                _path.LineTo(_rect.Left + _leftBorderWidth, _rect.Bottom - _bottomBorderWidth);
                _path.LineTo(_rect.Left, _rect.Bottom);
                _path.Close();
                canvas.DrawPath(_path, _paint);
            }

            if (_rightBorderWidth > 0)
            {
                // Right border
                _path.Reset();
                _paint.Color = RightBorderColor;
                _path.MoveTo(_rect.Right, _rect.Top);
                _path.LineTo(_rect.Right - _rightBorderWidth, _rect.Top + _topBorderWidth);
                _path.LineTo(_rect.Right - _rightBorderWidth, _rect.Bottom - _bottomBorderWidth);
                _path.LineTo(_rect.Right, _rect.Bottom);
                _path.Close();
                canvas.DrawPath(_path, _paint);
            }

            if (_topBorderWidth > 0)
            {
                // Top border
                _path.Reset();
                _paint.Color = TopBorderColor;
                // The top side runs between the outer and inner top corners; with the example
                // above it is (0,0), (4,2), (96,2), (100,0).
                _path.MoveTo(_rect.Left, _rect.Top);
                _path.LineTo(_rect.Left + _leftBorderWidth, _rect.Top + _topBorderWidth);
                _path.LineTo(_rect.Right - _rightBorderWidth, _rect.Top + _topBorderWidth);
                _path.LineTo(_rect.Right, _rect.Top);
                _path.Close();
                canvas.DrawPath(_path, _paint);
            }

            if (_bottomBorderWidth > 0)
            {
                // Bottom
                _path.Reset();
                _paint.Color = BottomBorderColor;
                _path.MoveTo(_rect.Left, _rect.Bottom);
                _path.LineTo(_rect.Left + _leftBorderWidth, _rect.Bottom - _bottomBorderWidth);
                _path.LineTo(_rect.Right - _rightBorderWidth, _rect.Bottom - _bottomBorderWidth);
                _path.LineTo(_rect.Right, _rect.Bottom);
                _path.Close();
                canvas.DrawPath(_path, _paint);
            }

            canvas.Restore();
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        /// <summary>
        /// Replaces the background used from the next Draw onwards.
        /// </summary>
        public void SetBackground(Drawable drawable)
        {
            _background = drawable;
        }
    }
}
