/*
 * Shows or hides the frame either at once or through the ViewExtensions fades, which run for 200
 * ms. An animated call starts its animator and returns without waiting for it to finish.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views
{
    /// <summary>
    /// Frame that can be shown or hidden, with or without a fade.
    /// </summary>
    [Register("Syterel.ExpandableFrameLayout")]
    public class ExpandableFrameLayout : FrameLayout
    {
        private const int AnimationDuration = 200;

        public ExpandableFrameLayout(Context context) : base(context)
        {
        }

        public ExpandableFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ExpandableFrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void Expand(bool animate)
        {
            if (animate)
            {
                // SetVisible always fades from alpha 0, so a frame that is already visible blinks
                // out and fades back in.
                this.SetVisible(AnimationDuration);
                return;
            }

            // Alpha is reset because an earlier fade-out may have left it at 0.
            Alpha = 1f;
            Visibility = ViewStates.Visible;
        }

        public void Collapse(bool animate)
        {
            if (animate)
            {
                this.SetVisibilityGone(AnimationDuration);
                return;
            }

            // Alpha is left as it is here; a non-animated Expand sets it back to 1.
            Visibility = ViewStates.Gone;
        }
    }
}
