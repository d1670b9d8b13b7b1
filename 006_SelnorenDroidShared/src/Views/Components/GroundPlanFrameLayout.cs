/*
 * Frame layout whose height is fixed to its width divided by 2.9.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Syterel.GroundPlanFrameLayout")]
    public class GroundPlanFrameLayout : FrameLayout
    {
        public GroundPlanFrameLayout(Context context) : base(context)
        {
        }

        public GroundPlanFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GroundPlanFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The incoming height spec is replaced with an exact size: a width of 870 gives a
            // height of 300, and the int cast cuts off fractions.
            heightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)(MeasureSpec.GetSize(widthMeasureSpec) / 2.9), MeasureSpecMode.Exactly);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
