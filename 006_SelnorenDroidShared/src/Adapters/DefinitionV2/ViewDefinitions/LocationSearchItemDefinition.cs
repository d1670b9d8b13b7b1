/*
 * Shows one location result bound to a LocationModel. The row displays the name and top-level
 * name, and shows the logo only for locations with services. Tapping the row runs the model's own
 * ClickCommand, passing the model as the parameter.
 */
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationSearchItemDefinition : DefinitionViewHolder
    {
        public LocationSearchItemDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
            base(resourceId, parent, context)
        {
            // Removing the handler before adding it leaves at most one subscription, so one tap
            // cannot run the command twice.
            ItemView.Click -= ItemViewOnClick;
            ItemView.Click += ItemViewOnClick;

            this.DelayBind(() =>
            {

                var set = this.CreateBindingSet<LocationSearchItemDefinition, LocationModel>();
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvName)).For(x => x.Text).To(x => x.Name);
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTopLevelName)).For(x => x.Text)
                    .To(x => x.TopLevelName);

                // Visibility follows SimpleLocation.IsLocationWithServices, so the logo is hidden
                // whenever that flag is false.
                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivLogo)).For(x => x.BindVisible())
                    .To(x => x.SimpleLocation.IsLocationWithServices);

                set.Apply();
            });
        }

        private void ItemViewOnClick(object sender, System.EventArgs e)
        {
            // The tap is ignored when the data context is not a LocationModel, has no
            // ClickCommand, or CanExecute returns false for this item.
            var item = this.DataContext as LocationModel;
            if (item != null && item.ClickCommand != null && item.ClickCommand.CanExecute(item))
            {
                item.ClickCommand.Execute(item);
            }
        }
    }
}
