/*
 * The four amounts are kept in dp and converted to pixels through each item's own context on every
 * layout pass, so neighbouring items are separated by one item's bottom plus the next item's top.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.ItemDecorations
{
    /// <summary>
    /// Gives every item the same space on each side, in dp.
    /// </summary>
    public class SpaceItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _left;
        private readonly int _top;
        private readonly int _right;
        private readonly int _bottom;

        public SpaceItemDecoration(int left, int top, int right, int bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // The cast drops any fraction of the converted value, so 10.5 px becomes a 10 px
            // offset.
            outRect.Left = (int)view.Context.ConvertToPx(_left);
            outRect.Top = (int)view.Context.ConvertToPx(_top);
            outRect.Right = (int)view.Context.ConvertToPx(_right);
            outRect.Bottom = (int)view.Context.ConvertToPx(_bottom);
        }
    }
}
