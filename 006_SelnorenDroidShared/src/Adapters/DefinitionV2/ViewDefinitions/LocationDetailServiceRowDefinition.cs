/*
 * Shows a service row of the location detail list: an icon, a name and a value bound from the row
 * model, and a tap on the value text runs the row's MoreInfoCommand.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationDetailServiceRowDefinition : DefinitionViewHolder
    {
        public LocationDetailServiceRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            ImageView ivImage = ItemView.FindViewById<ImageView>(Resource.Id.ivImage);
            TextView tvName = ItemView.FindViewById<TextView>(Resource.Id.tvName);
            TextView tvValue = ItemView.FindViewById<TextView>(Resource.Id.tvValue);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, LocationDetailServicesRowModel>();
                // ImagePath passes through StringIdToDrawableConverter to become the ImageView's
                // Drawable.
                set.Bind(ivImage).For(x => x.Drawable).To(vm => vm.ImagePath).WithConversion<Converters.StringIdToDrawableConverter>();
                set.Bind(tvName).For(x => x.Text).To(vm => vm.Title);
                set.Bind(tvValue).For(x => x.Text).To(vm => vm.Value);
                tvValue.Click += (sender, e) =>
                {
                    // DataContext is read when the click happens, so a recycled holder runs the
                    // command of the row it shows now; a null context, a null command or a false
                    // CanExecute makes the tap do nothing.
                    var row = this.DataContext as LocationDetailServicesRowModel;
                    if (row?.MoreInfoCommand != null && row.MoreInfoCommand.CanExecute(row))
                        row.MoreInfoCommand.Execute(row);
                };
                set.Apply();
            });
        }
    }
}
