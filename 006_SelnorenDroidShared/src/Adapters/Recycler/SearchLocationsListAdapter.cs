/*
 * Shows location search results through MvvmCross binding, with each row's text bound to the
 * location's Name. Each view holder gets its own binding context and inflated layout, and clicking
 * a row runs the adapter's ItemClick command with that row's bound location.
 */
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using System.Windows.Input;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class SearchLocationsListAdapter : MvxRecyclerAdapter
    {
        public SearchLocationsListAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new ViewHolder(bindingContext.BindingInflate(Resource.Layout.item_locationsearch_old, parent, false), bindingContext)
            {
                ClickCommand = ItemClick,
            };
        }



        private class ViewHolder : MvxRecyclerViewHolder
        {
            public ICommand ClickCommand { get; set; }
            public ViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var txt_label = itemView.FindViewById<TextView>(Resource.Id.txt_label);

                // DelayBind waits until the holder has a DataContext before creating the binding
                // set.
                this.DelayBind(() =>
                {
                    var b = this.CreateBindingSet<ViewHolder, Core.Models.LocationModel>();
                    b.Bind(txt_label).For(x => x.Text).To(x => x.Name);
                    b.Apply();
                });
            }

            protected override void OnItemViewClick(object sender, EventArgs e)
            {
                // Passes the row's bound item as the command parameter.
                ClickCommand?.Execute(DataContext);
            }

        }

    }
}
