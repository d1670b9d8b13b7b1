/*
 * Renders map filter chips whose look follows each FilterLocationModel's Selected flag. Converters
 * turn that flag into the chip background, the title color and the icon tint, while the title, and
 * a drawable taken from ImageDefault, are bound directly. A click hands the model to its own
 * SelectedCommand, and any change that command makes to Selected restyles the chip through the
 * bindings.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Selnoren.Core.Models;
using Selnoren.Droid.Shared.Converters;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class MapFilterAdapter : MvxRecyclerAdapter
    {
        public MapFilterAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext) { }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Unlike the services adapter, this reads BindingContext without a null check, so the
            // adapter must be given one.
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            return new ViewHolder(context.BindingInflate(Resource.Layout.item_chip_mapfilter, parent, false), context);
        }

        private class ViewHolder : MvxRecyclerViewHolder
        {
            public ViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                // Removing the handler before adding it keeps it subscribed at most once.
                itemView.Click -= ItemViewOnClick;
                itemView.Click += ItemViewOnClick;

                var tvTitle = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
                var ivImage = itemView.FindViewById<ImageView>(Resource.Id.ivImage);

                // DelayBind defers these bindings until the holder gets a DataContext, which
                // happens when the row is bound to an item.
                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<ViewHolder, FilterLocationModel>();

                    set.Bind(itemView).For(x => x.Background).To(vm => vm.Selected).WithConversion<MapFilterBackgroundConverter>();

                    set.Bind(tvTitle).For(x=>x.Text).To(x => x.Title);
                    set.Bind(tvTitle).For(x=>x.BindTextColor()).To(vm => vm.Selected).WithConversion<MapFilterTextColorConverter>();

                    set.Bind(ivImage).For(x => x.Drawable).To(x => x.ImageDefault).WithConversion<StringIdToDrawableConverter>();
                    set.Bind(ivImage).For(x => x.ImageTintList).To(vm => vm.Selected).WithConversion<MapFilterImageColorConverter>();
                    
                    set.Apply();
                });
            }

            private void ItemViewOnClick(object sender, System.EventArgs e)
            {
                // Clicks that come before a model is bound, or with another type of DataContext,
                // are ignored.
                if (DataContext is FilterLocationModel filterItem)
                    filterItem.SelectedCommand.Execute(filterItem);
            }
        }
    }
}
