/*
 * Shows a list of reservation period labels through a plain RecyclerView adapter, without
 * MvvmCross binding. SetData replaces the held items and redraws; each row shows a model's Label
 * in its TextColor, and the adapter itself listens for clicks on every row and forwards the
 * clicked view to ClickAction.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Plugin.Color.Platforms.Android;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class ReservationPeriodTimeAdapter : RecyclerView.Adapter, View.IOnClickListener
    {

        public Action<View> ClickAction { get; set; }
        public List<ReservationPeriodTimeModel> Data = new List<ReservationPeriodTimeModel>();


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.item_reservationperiod, parent,false);
            // One listener, the adapter, serves all rows, so ClickAction receives only the clicked
            // view, not its position or model.
            itemView.SetOnClickListener(this);
            return new ViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as ViewHolder;
            vh.Label.Text = Data[position].Label;
            // TextColor is converted to a native Android color through the MvvmCross color plugin.
            vh.Label.SetTextColor(Data[position].TextColor.ToNativeColor());
        }

        public void SetData(List<ReservationPeriodTimeModel> data)
        {
            // Data is reused rather than replaced, so the caller's items are copied into it and
            // the passed list itself is not kept.
            Data.Clear();
            Data.AddRange(data);
            NotifyDataSetChanged();
        }

        public override int ItemCount => Data.Count;


        // Implement the OnClickListener callback
        public void OnClick(View v)
        {
            ClickAction?.Invoke(v);
        }

        private class ViewHolder : RecyclerView.ViewHolder
        {
            public TextView Label;
            public ViewHolder(View itemView) : base(itemView)
            {
                Label = itemView.FindViewById<TextView>(Resource.Id.tv_item);
            }
        }

    }
}
