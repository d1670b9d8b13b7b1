/*
 * Each item sets only one side of its offset rect and leaves the others as RecyclerView passed
 * them, so no gap is added after the last item.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.ItemDecorations
{
    /// <summary>
    /// Puts the given space, in pixels, before every item but the first, along the list's
    /// orientation.
    /// </summary>
    public class SpaceBetweenItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _space;

        public SpaceBetweenItemDecoration(int space)
        {
            _space = space;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // Adapter position 0 is the first item, so it keeps a zero offset and the list starts
            // flush with its edge.
            if (parent.GetChildAdapterPosition(view) == 0)
            {
                return;
            }

            // A vertical list, or a layout manager that is not a LinearLayoutManager, uses the top
            // offset; with a space of 16, every item after the first sits 16 px below the one
            // before.
            if (parent.GetLayoutManager() is LinearLayoutManager layoutManager && layoutManager.Orientation == LinearLayoutManager.Horizontal)
            {
                outRect.Left = _space;
            }
            else
            {
                outRect.Top = _space;
            }
        }
    }
}
