/*
 * Keeps a ViewPager2 as tall as its page content by measuring each transformed page after layout
 * and copying its height to the pager.
 */
using System;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Java.Lang;

namespace Selnoren.Droid.Shared.Views
{
    public class LocationDetailTabPageTransformer : Java.Lang.Object, ViewPager2.IPageTransformer
    {
        private readonly ViewPager2 _viewPager2;

        public LocationDetailTabPageTransformer(ViewPager2 viewPager2)
        {
            _viewPager2 = viewPager2;
        }

        public void TransformPage(View p0, float p1)
        {
            // Posting waits until the page is laid out, so its Width is known.
            p0.Post(() => { CalculateHeight(p0); });
        }

        public void CalculateHeight(View v)
        {
            try
            {
                if (v == null)
                {
                    return;
                }

                var wMeasureSpec =
                    View.MeasureSpec.MakeMeasureSpec(v.Width, MeasureSpecMode.Exactly);
                // Unspecified height yields the content's natural height; e.g. a page measuring
                // 640 in a 480 pager sets 640 and requests layout, and later equal heights change
                // nothing.
                var hMeasureSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
                v.Measure(wMeasureSpec, hMeasureSpec);
                _viewPager2.Measure(wMeasureSpec, hMeasureSpec);
                if (_viewPager2.LayoutParameters.Height != v.MeasuredHeight)
                {
                    _viewPager2.LayoutParameters.Height = v.MeasuredHeight;
                    _viewPager2.RequestLayout();
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
