/*
 * Lays out a slider list that snaps to an item. When scrolling comes to rest, it reports through
 * ItemIndexSelected the adapter position of the item whose center is closest to the list's center.
 * Scrolling is passed through only along the configured orientation, and the other axis reports
 * zero movement. The list is captured when it is attached to a window, and the idle handler relies
 * on that having happened. Reports are gated by canFireSelected, which flips on every idle state,
 * and by posScroll, which is set only while ScrollToPosition runs.
 */
using System;
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Selnoren.Droid.Shared.Views.LayoutManagers
{
    public class SliderLayoutManager : LinearLayoutManager
    {
        RecyclerView recyclerView;
        readonly LinearSnapHelper snapHelper = new LinearSnapHelper();
        public Action<int> ItemIndexSelected { get; set; }
        /// <summary>
        /// This flag is public and flips on each idle state, so with no outside change only every
        /// other idle fires ItemIndexSelected. A caller can set it to true to make the next idle
        /// fire.
        /// </summary>
        public bool canFireSelected = true;

        public SliderLayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
        }

        public override void OnAttachedToWindow(RecyclerView view) {
            base.OnAttachedToWindow(view);
            recyclerView = view;
            // The one snap helper is attached here; attaching it again to the same list, when the
            // list is attached to a window again, does nothing.
            snapHelper.AttachToRecyclerView(recyclerView);
        }

        public override void OnLayoutChildren(RecyclerView.Recycler recycler, RecyclerView.State state)
        {
            base.OnLayoutChildren(recycler, state);
        }

        public override int ScrollHorizontallyBy(int dx, RecyclerView.Recycler recycler, RecyclerView.State state)
        {
            if (Orientation == Horizontal)
            {
                return base.ScrollHorizontallyBy(dx, recycler, state);
            }
            return 0;
        }

        bool posScroll;
        public override void ScrollToPosition(int position)
        {
            // While this flag is set, an idle state reported during the call returns before
            // reading or flipping canFireSelected, so a programmatic jump reports nothing.
            posScroll = true;
            base.ScrollToPosition(position);
            posScroll = false;
        }

        public override int ScrollVerticallyBy(int dy, RecyclerView.Recycler recycler, RecyclerView.State state)
        {
            if (Orientation == Vertical)
            {
                return base.ScrollVerticallyBy(dy, recycler, state);
            }
            return 0;
        }

        void ScaleDownView()
        {
            int mid = Height / 2;
            for (int i = 0; i < ChildCount; i++)
            {
                Android.Views.View child = GetChildAt(i);

                float childMid = (GetDecoratedTop(child) + GetDecoratedBottom(child)) / 2.0f;
                float distanceFromCenter = Math.Abs(mid - childMid);
                // At a Height of 1000, a child centered at 500 keeps a scale of 1.0. A child
                // centered at an edge, 500 away, gets 1 − √0.5 × 0.66 ≈ 0.53.
                float scaleFactor = 1.0f - (float)Math.Sqrt(distanceFromCenter / Height) * 0.66f;
                child.ScaleX = scaleFactor;
                child.ScaleY = scaleFactor;
            }
        }

        public override void OnScrollStateChanged(int state)
        {
            base.OnScrollStateChanged(state);

            if (state == RecyclerView.ScrollStateIdle)
            {
                int nearest = -1;
                int center = Orientation == Vertical ? Height / 2 : Width / 2;
                // This starts at the list's full size, so if no child center is nearer than that,
                // nearest stays -1 and -1 is passed to the callback.
                int nearestChildCenter = Orientation == Vertical ? recyclerView.Height : recyclerView.Width;

                for (int i = 0; i < recyclerView.ChildCount; i++)
                {
                    Android.Views.View child = recyclerView.GetChildAt(i);
                    int childCenter = Orientation == Vertical
                        ? (GetDecoratedTop(child) + GetDecoratedBottom(child)) / 2
                        : (GetDecoratedLeft(child) + GetDecoratedRight(child)) / 2;
                    int coord = Math.Abs(childCenter - center);
                    if (coord < nearestChildCenter)
                    {
                        nearestChildCenter = coord;
                        nearest = recyclerView.GetChildAdapterPosition(child);
                    }
                }
                if (posScroll)
                    return;
                if (canFireSelected)
                {
                    canFireSelected = false;
                    ItemIndexSelected?.Invoke(nearest);
                }
                else
                    canFireSelected = true;
            }
        }

    }
}
