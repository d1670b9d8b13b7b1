using System;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Adapters.ViewHolders
{
    /// <summary>
    /// Holds a bare View for blank grid cells and keeps no fields, since nothing is bound into
    /// empty cells.
    /// </summary>
    public class EmptyViewHolder : RecyclerView.ViewHolder
    {
        public EmptyViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public EmptyViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
