/*
 * Lists reservation period days as plain text rows without data binding. SetData refills the list
 * and redraws every row. The adapter itself listens for clicks on every row and passes the clicked
 * view to ClickAction.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Models.List.Rows;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class ReservationPeriodDayAdapter : RecyclerView.Adapter, View.IOnClickListener
    {
        public Action<View> ClickAction { get; set; }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater
                .FromContext(parent.Context).Inflate(Resource.Layout.item_reservationperiod, parent, false);

            // A single listener, the adapter, serves all rows, so ClickAction gets only the view,
            // not a position or an item.
            itemView.SetOnClickListener(this);

            return new ViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = (ViewHolder) holder;

            item.Label.Text = Data[position].Label;
        }

        /// <summary>
        /// This list is public and mutable; changes made to it directly are not shown until
        /// NotifyDataSetChanged is called.
        /// </summary>
        public List<ReservationPeriodDayModel> Data = new List<ReservationPeriodDayModel>();

        public void SetData(List<ReservationPeriodDayModel> data)
        {
            // The list is refilled in place rather than replaced, so Data keeps pointing at the
            // same instance.
            Data.Clear();
            Data.AddRange(data);
            
            NotifyDataSetChanged();
        }

        public override int ItemCount => Data.Count;
        
        class ViewHolder : RecyclerView.ViewHolder
        {
            public TextView Label;

            public ViewHolder(View itemView) : base(itemView)
            {
                Label = itemView.FindViewById<TextView>(Resource.Id.tv_item);
            }
        }

        public void OnClick(View v) => ClickAction?.Invoke(v);
    }
}
