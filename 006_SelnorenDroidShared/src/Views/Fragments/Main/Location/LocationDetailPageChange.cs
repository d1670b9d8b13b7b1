/*
 * Collapses the cntHideable expandable container when the pager lands on page index 2 and expands
 * it again when the user moves from page 2 to any other page. The previous page is remembered so
 * that expansion happens only on leaving page 2.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using MvvmCross.Plugin.Visibility;
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using static Android.Views.View;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location
{
    public class LocationDetailPageChange : ViewPager2.OnPageChangeCallback
    {
        private readonly View _view;
        /// <summary>
        /// Starts at -1 so the first selection never counts as leaving page 2; selecting page 0
        /// first leaves the container untouched.
        /// </summary>
        private int _prevPage = -1;

        public LocationDetailPageChange(View view)
        {
            _view = view;
        }

        public override void OnPageSelected(int position)
        {
            base.OnPageSelected(position);
            try
            {
                if (position == 2)
                {
                    _view.FindViewById<ExpandableFrameLayout>(Resource.Id.cntHideable).Collapse(true);
                }
                else if (_prevPage == 2)
                {
                    _view.FindViewById<ExpandableFrameLayout>(Resource.Id.cntHideable).Expand(true);
                }
                // Recorded after the collapse or expand decision so the next call compares against
                // the page being left.
                _prevPage = position;
            }
            catch (Exception)
            {
            }
            
        }
    }
}
