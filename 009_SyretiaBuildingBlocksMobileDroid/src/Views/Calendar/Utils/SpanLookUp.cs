/*
 * Tells a GridLayoutManager how many spans each month item takes: CalendarHeaderItem entries take
 * 7, a full week row, and everything else takes 1. The check is an exact type match, so a subclass
 * of CalendarHeaderItem would get 1.
 */
using AndroidX.RecyclerView.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils
{
    public class SpanLookUp : GridLayoutManager.SpanSizeLookup
    {
        private readonly MonthRecyclerAdapter _recyclerBaseAdapter;

        public SpanLookUp(MonthRecyclerAdapter recyclerBaseAdapter)
        {
            _recyclerBaseAdapter = recyclerBaseAdapter;

        }
        public override int GetSpanSize(int position)
        {
            object item = _recyclerBaseAdapter.GetItem(position);
            if (item.GetType() == typeof(CalendarHeaderItem))
            {
                return 7;
            }
            else
            {
                return 1;

            }
        }
    }
}
