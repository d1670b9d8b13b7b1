/*
 * URL image view sized at a 3:2 width-to-height ratio.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Syterel.SquareUrlImageView")]
    public class SquareUrlImageView : UrlImageView
    {
        public SquareUrlImageView(Context context) : base(context)
        {
        }

        public SquareUrlImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareUrlImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            // Base OnMeasure is not called, so the height spec and the image size are ignored; a
            // width of 900 gives a height of 600, and the int cast drops fractions.
            SetMeasuredDimension(width, (int)(width / 1.5));
        }
    }
}
