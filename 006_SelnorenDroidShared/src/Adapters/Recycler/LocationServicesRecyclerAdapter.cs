/*
 * Binds service models into rows that show an icon, a name and a colored rounded border, using
 * MvvmCross bindings. OnCreateViewHolder gives each row its own binding context and the adapter's
 * ItemClick command. The holder binds once its DataContext is set, and on a click it runs that
 * command with the row's model.
 */
using System;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Color = Android.Graphics.Color;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class LocationServicesRecyclerAdapter : MvxRecyclerAdapter
    {
        public LocationServicesRecyclerAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext) { }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A null adapter binding context passes a null inflater holder instead of throwing.
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);

            return new ViewHolder(context.BindingInflate(Resource.Layout.item_locationdetail_service, parent,
                false), context)
            {
                ClickCommand = ItemClick
            };
        }

        private class ViewHolder : MvxRecyclerViewHolder
        {
            private FrameLayout _cntImage;

            private Color _borderColor;

            /// <summary>
            /// The adapter assigns this right after construction; a null command makes clicks do
            /// nothing.
            /// </summary>
            public System.Windows.Input.ICommand ClickCommand { get; set; }

            public Color BorderColor
            {
                get => _borderColor;
                set
                {
                    // The color is stored before the null check, so the getter reflects the bound
                    // value even when the layout has no cntImage container.
                    _borderColor = value;

                    if (_cntImage == null) return;

                    // The fill stays transparent and only the border takes the bound color, drawn
                    // 2 dp wide after conversion to pixels.
                    _cntImage.SetRoundedBackground(Color.Transparent, _borderColor,
                        (int)ItemView.Context.ConvertToPx(2, ComplexUnitType.Dip),
                        5);
                }
            }

            public ViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                _cntImage = itemView.FindViewById<FrameLayout>(Resource.Id.cntImage);

                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<ViewHolder, Core.Models.View.ServiceModel>();

                    set.Bind(this).For(x => x.BorderColor).To(x => x.BorderColor).WithConversion<MvxNativeColorValueConverter>();

                    set.Bind(itemView.FindViewById<ImageView>(Resource.Id.ivImage)).For(x => x.BindDrawableId()).To(x => x.Image);

                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvName)).For(x => x.Text).To(x => x.ProductNameLabel);

                    set.Apply();
                });
            }

            /// <summary>
            /// Runs the command supplied by the adapter, with the bound ServiceModel as its
            /// parameter.
            /// </summary>
            protected override void OnItemViewClick(object sender, EventArgs e)
            {
                ClickCommand?.Execute(DataContext);
            }

        }
    }
}
