/*
 * Lets a map button follow a bottom sheet inside a CoordinatorLayout. Each layout pass builds a
 * spring on the button's Y and stores its elevation. When the sheet moves, the button springs to
 * just above it. Once that spot would rise past 35% of the parent height, the button is pinned
 * there, loses its elevation and fades as the sheet covers it.
 */
using AndroidX.CoordinatorLayout.Widget;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.DynamicAnimation;

namespace Selnoren.Droid.Shared.Views.Behaviors
{
    [Register("Syterel.MapSpringButtonBehavior")]
    public class MapSpringButtonBehavior : CoordinatorLayout.Behavior
    {
        private float _elevation;
        private SpringAnimation _springAnimation;
        /// <summary>
        /// Fraction of the parent height above which the button stops following the sheet.
        /// </summary>
        private const float HideAtPercentage = 0.35f;

        public MapSpringButtonBehavior(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnLayoutChild(CoordinatorLayout parent, Java.Lang.Object child, int layoutDirection)
        {
            _springAnimation = new SpringAnimation(child, DynamicAnimation.Y);
            _elevation = ((View)child).Elevation;
            return base.OnLayoutChild(parent, child, layoutDirection);
        }

        // Check whether the layout dependent on this behavior is the "bottom sheet".
        public override bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, View dependency)
        {
            return dependency.Id == Resource.Id.standardBottomSheet ||
                   base.LayoutDependsOn(parent, child, dependency);
        }

        public override bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child,
            View dependency)
        {
            if (dependency.Id == Resource.Id.standardBottomSheet)
            {
                var childAsView = (View)child;
                var layoutParams = (CoordinatorLayout.LayoutParams)childAsView.LayoutParameters;
                var start = dependency.Top - childAsView.Height - layoutParams.BottomMargin;

                // Example: a parent of 2000 with margin 20 gives a limit of 680; a sheet top at
                // 1000 and a 100-high button give start 880, so the button springs.
                if (start >= parent.Height * HideAtPercentage - layoutParams.BottomMargin)
                {
                    var springForce = new SpringForce(start);
                    springForce.SetStiffness(20000f);
                    springForce.SetDampingRatio(0.95f);

                    _springAnimation.SetSpring(springForce);
                    _springAnimation.Start();
                    childAsView.Elevation = _elevation;
                    childAsView.Alpha = 1.0f;
                }
                else
                {
                    // No spring force exists until the follow branch has run once, so skipping to
                    // the end is only tried after that.
                    if (_springAnimation.Spring != null)
                    {
                        _springAnimation.SkipToEnd();
                    }
                    
                    childAsView.SetY(parent.Height * HideAtPercentage - layoutParams.BottomMargin);
                    childAsView.Elevation = 0;
                    // This works out to (sheet top − Y) / height: with Y 680, height 100 and sheet
                    // top 730, the alpha is 0.5.
                    childAsView.Alpha = 1.0f * ((dependency.Top - childAsView.GetY()) * 100 / (childAsView.GetY() + childAsView.Height - childAsView.GetY()) / 100);
                }
            }

            return base.OnDependentViewChanged(parent, child, dependency);
        }
    }

}
