/*
 * Frame layout that measures itself with its width constraint in both directions, so it comes out
 * square.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Syterel.SquareFrameLayout")]
    public class SquareFrameLayout : FrameLayout
    {
        public SquareFrameLayout(Context context) : base(context)
        {
        }

        public SquareFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Passing the width spec as the height spec gives both axes the same size and mode;
            // the height from the layout is ignored.
            base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
        }
    }
}
