/*
 * Shows service items as bound cards with name, detail, connector id, activation label and image,
 * and styles each card's border from the item. Each view holder binds its views to a ServiceModel
 * once a data context is set; the Status and BorderColor bindings draw the card background as a
 * white GradientDrawable with a coloured stroke, 1 dp wide when Status is Activated and 2 dp
 * otherwise. Clicking a card runs the adapter's ItemClick with the bound ServiceModel.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Enums;
using Selnoren.Core.Models.View;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Plugin.Color;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using System.Windows.Input;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{

    public class StartStopRecyclerAdapter : MvxRecyclerAdapter
    {

        public StartStopRecyclerAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets its own binding context so its bindings stay separate from other
            // rows; InflateViewForHolder inflates the row layout for viewType with that context.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            var itemView = InflateViewForHolder(parent, viewType, bindingContext);
            return new ViewHolder(itemView, bindingContext)
            {
                ClickCommand = ItemClick
            };
        }

        private class ViewHolder : MvxRecyclerViewHolder
        {
            public ICommand ClickCommand { get; set; }



            /// <summary>
            /// Styling stuff 
            /// </summary>
            private CardView _serviceCardView { get; set; }
            public ServiceStatus Status
            {
                get => _status;
                set
                {
                    _status = value;
                    // Redraw the stroke with the current colour so its width follows the status.
                    BorderColor = _borderColor;
                }
            }
            private ServiceStatus _status;
            /// <summary>
            /// Backing store for BorderColor; the Status setter reads it back to redraw the stroke
            /// with a new width.
            /// </summary>
            private Color _borderColor { get; set; }
            public Color BorderColor
            {
                get => _borderColor;
                set
                {
                    _borderColor = value;
                    // A new drawable is built on every set and replaces the card background, so
                    // the border always shows the current Status and colour together.
                    GradientDrawable gd = new GradientDrawable();
                    gd.SetColor(Color.White);
                    if (Status == ServiceStatus.Activated)
                    {
                        // ConvertToPx turns 1 dip into pixels and the int cast drops any fraction,
                        // so a value of 2.75 becomes 2.
                        gd.SetStroke((int)ItemView.Context.ConvertToPx(1,ComplexUnitType.Dip), _borderColor);
                    }
                    else
                    {
                        gd.SetStroke((int)ItemView.Context.ConvertToPx(2,ComplexUnitType.Dip), _borderColor);
                    }


                    _serviceCardView.Background = gd;

                }
            }


            public ViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var activated = itemView.FindViewById<TextView>(Resource.Id.ActivatedLabel);
                var connectorId = itemView.FindViewById<TextView>(Resource.Id.ConnectorIdLabel);
                var image = itemView.FindViewById<ImageView>(Resource.Id.ServiceImage);
                var name = itemView.FindViewById<TextView>(Resource.Id.ServiceNameLabel);
                var firstDetail = itemView.FindViewById<TextView>(Resource.Id.FirstDetailLabel);
                var secondDetail = itemView.FindViewById<TextView>(Resource.Id.SecondDetailLabel);
                // Looked up before binding is set up because the BorderColor setter writes to this
                // card's Background.
                _serviceCardView = itemView.FindViewById<CardView>(Resource.Id.Container);

                this.DelayBind(() =>
                {
                    var b = this.CreateBindingSet<ViewHolder, ServiceModel>();
                    b.Bind(secondDetail).To(x => x.ProductSecondDetailLabel);
                    // Status is bound before BorderColor, and a Status change redraws the stroke.
                    b.Bind(this).For(x => x.Status).To(x => x.Status);
                    // The converter turns the model's colour into an Android Color for the setter.
                    b.Bind(this).For(x => x.BorderColor).To(x => x.BorderColor).WithConversion<MvxNativeColorValueConverter>();
                    b.Bind(activated).For(x => x.Text).To(x => x.Activelabel);
                    b.Bind(connectorId).For(x => x.Text).To(x => x.ConnectorIdLabel);
                    // Image is bound as a drawable resource id shown in the ImageView.
                    b.Bind(image).For(x => x.BindDrawableId()).To(x => x.Image);
                    b.Bind(name).For(x => x.Text).To(x => x.ProductNameLabel);
                    b.Bind(firstDetail).For(x => x.Text).To(x => x.ProductFirstDetailLabel);
                    b.Bind(secondDetail).For(x => x.Text).To(x => x.ProductSecondDetailLabel);
                    b.Apply();
                });
            }

            protected override void OnItemViewClick(object sender, EventArgs e)
            {
                // Passes the bound ServiceModel to the command; nothing runs if ClickCommand is
                // null.
                ClickCommand?.Execute(DataContext);

            }
        }

    }


}
