using Android.Animation;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    /// <summary>
    /// Animations and code-built backgrounds for views. Durations are in milliseconds; animators
    /// are started here only when start is true.
    /// </summary>
    public static class ViewExtensions
    {
        private const int SlideDuration = 300;

        /// <summary>
        /// Makes the view visible and fades it in from transparent.
        /// </summary>
        public static ValueAnimator SetVisible(this View view, int duration, bool start = true)
        {
            var animator = ValueAnimator.OfFloat(0f, 1f);
            animator.SetDuration(duration);
            animator.Update += (s, e) => { view.Alpha = (float)e.Animation.AnimatedValue; };
            animator.AnimationStart += (s, e) => { view.Visibility = ViewStates.Visible; };

            if (start)
            {
                animator.Start();
            }

            return animator;
        }

        /// <summary>
        /// Fades the view out and sets it to Gone when the fade ends; a cancelled fade leaves it
        /// visible.
        /// </summary>
        public static ValueAnimator SetVisibilityGone(this View view, int duration, bool start = true)
        {
            var animator = ValueAnimator.OfFloat(view.Alpha, 0f);
            animator.SetDuration(duration);
            animator.Update += (s, e) => { view.Alpha = (float)e.Animation.AnimatedValue; };
            animator.AnimationEnd += (s, e) =>
            {
                if (view.Alpha <= 0f)
                {
                    view.Visibility = ViewStates.Gone;
                }
            };

            if (start)
            {
                animator.Start();
            }

            return animator;
        }

        public static ViewPropertyAnimator FadeIn(this View view, int duration, bool start = true)
        {
            view.Alpha = 0f;
            view.Visibility = ViewStates.Visible;
            var animator = view.Animate().Alpha(1f).SetDuration(duration);

            if (start)
            {
                animator.Start();
            }

            return animator;
        }

        /// <summary>
        /// Fades the view out and sets it to Gone at the end. A caller that sets its own end action
        /// replaces that step.
        /// </summary>
        public static ViewPropertyAnimator FadeOut(this View view, int duration, bool start = true)
        {
            var animator = view.Animate().Alpha(0f).SetDuration(duration)
                .WithEndAction(new Runnable(() => { view.Visibility = ViewStates.Gone; }));

            if (start)
            {
                animator.Start();
            }

            return animator;
        }

        /// <summary>
        /// Moves the view along x from one position to another.
        /// </summary>
        public static ValueAnimator SetXPosition(this View view, float from, float to, int duration = SlideDuration, bool start = false)
        {
            var animator = ValueAnimator.OfFloat(from, to);
            animator.SetDuration(duration);
            animator.Update += (s, e) => { view.SetX((float)e.Animation.AnimatedValue); };

            if (start)
            {
                animator.Start();
            }

            return animator;
        }

        /// <summary>
        /// Shows the view by sliding it up over its own height.
        /// </summary>
        public static void SlideUp(this View view)
        {
            view.Visibility = ViewStates.Visible;
            view.TranslationY = view.Height;
            view.Animate().TranslationY(0).SetDuration(SlideDuration).Start();
        }

        /// <summary>
        /// Slides the view down over its own height and then sets it to Gone.
        /// </summary>
        public static void SlideDown(this View view)
        {
            view.Animate().TranslationY(view.Height).SetDuration(SlideDuration)
                .WithEndAction(new Runnable(() => { view.Visibility = ViewStates.Gone; }))
                .Start();
        }

        public static void SetRoundedBackground(this View view, Color fillColor, float radius)
        {
            view.Background = ViewHelper.GetRoundedDrawable(fillColor, radius, radius, radius, radius, null, null);
        }

        public static void SetRoundedBackground(this View view, Color fillColor, Color borderColor, int borderWidth, float radius)
        {
            view.Background = ViewHelper.GetRoundedDrawable(fillColor, radius, radius, radius, radius, borderColor, borderWidth);
        }

        public static void SetRectangularBackground(this View view, Color fillColor, Color borderColor, int borderWidth)
        {
            view.Background = ViewHelper.GetRectangularDrawable(fillColor, borderColor, borderWidth);
        }

        /// <summary>
        /// The ripple takes the ripple colour of the resources.
        /// </summary>
        public static void SetRoundedRippleBackground(this View view, Color fillColor, Color borderColor, int borderWidth, float radius)
        {
            view.Background = ViewHelper.GetRoundedRippleDrawable(fillColor, view.Context.GetColorCompat(Resource.Color.ripple), borderColor, borderWidth, radius, radius, radius, radius);
        }

        public static void SetRippleRectangularBackground(this View view, Color fillColor, Color borderColor, int borderWidth)
        {
            view.Background = ViewHelper.GetRectangularRippleDrawable(fillColor, view.Context.GetColorCompat(Resource.Color.ripple), borderColor, borderWidth);
        }

        /// <summary>
        /// Keeps the current background and adds a ripple on top of it.
        /// </summary>
        public static void AddRippleBackground(this View view, Color rippleColor)
        {
            view.Background = ViewHelper.AddRipple(view.Background, rippleColor);
        }

        /// <summary>
        /// Tints the drawable from one colour to the other and shows it in the image view.
        /// </summary>
        public static void UpdateDrawableColor(this ImageView imageView, Drawable drawable, int fromColor, int toColor, int duration = 150)
        {
            var animation = ValueAnimator.OfObject(new ArgbEvaluator(), fromColor, toColor);
            animation.SetDuration(duration);
            animation.Update += (s, e) =>
            {
                imageView.SetImageDrawable(ViewHelper.GetTintDrawable(drawable, (int)e.Animation.AnimatedValue, true));
            };
            animation.Start();
        }

        /// <summary>
        /// Animates the top margin; views without margin parameters are left as they are.
        /// </summary>
        public static void UpdateTopMargin(this View view, int fromMargin, int toMargin, int duration = 150)
        {
            if (!(view.LayoutParameters is ViewGroup.MarginLayoutParams))
            {
                return;
            }

            var animation = ValueAnimator.OfInt(fromMargin, toMargin);
            animation.SetDuration(duration);
            animation.Update += (s, e) =>
            {
                ((ViewGroup.MarginLayoutParams)view.LayoutParameters).TopMargin = (int)e.Animation.AnimatedValue;
                view.RequestLayout();
            };
            animation.Start();
        }

        /// <summary>
        /// Sets the given margins and keeps the others.
        /// </summary>
        public static void UpdateMargins(this View view, int? left = null, int? top = null, int? right = null, int? bottom = null)
        {
            if (!(view.LayoutParameters is ViewGroup.MarginLayoutParams layoutParams))
            {
                return;
            }

            layoutParams.SetMargins(left ?? layoutParams.LeftMargin, top ?? layoutParams.TopMargin, right ?? layoutParams.RightMargin, bottom ?? layoutParams.BottomMargin);
            view.RequestLayout();
        }

        public static int GetTopMargin(this View view)
        {
            return (view.LayoutParameters as ViewGroup.MarginLayoutParams)?.TopMargin ?? 0;
        }
    }
}
