/*
 * Binds a search-list header row to a LocationMapViewModel. A material button shows FilterLabel
 * and runs OpenCloseFilterCommand when tapped. A second view runs InformationalFilterCommand, and
 * a text view shows DescriptionInArea.
 */
using Android.Views;
using Android.Widget;
using Google.Android.Material.Button;
using Selnoren.Core.ViewModels.Main.Location;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationSearchHeaderDefinition : DefinitionViewHolder
    {
        public LocationSearchHeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
            base(resourceId, parent, context)
        {
            // DelayBind holds off creating the bindings until the holder gets a data context, so
            // the views are bound to a real view model.
            this.DelayBind(() =>
            {
                var button = ItemView.FindViewById<MaterialButton>(Resource.Id.btnOpenFilters);
                
                // The typed set expects a LocationMapViewModel as data context. The button below
                // gets both a text binding and a click binding.
                var set = this.CreateBindingSet<LocationSearchHeaderDefinition, LocationMapViewModel>();

                set.Bind(button).For(x => x.Text).To(x => x.FilterLabel);
                
                set.Bind(button).For(x => x.BindClick()).To(x => x.OpenCloseFilterCommand);
                
                // This view is bound only for clicks, so it is found as a plain View with no
                // widget cast.
                set.Bind(ItemView.FindViewById(Resource.Id.flYoreon)).For(x => x.BindClick()).To(x => x.InformationalFilterCommand);

                var txtCount = ItemView.FindViewById<TextView>(Resource.Id.tvCount);
                set.Bind(txtCount).For(x => x.Text).To(x => x.DescriptionInArea);

                // None of the bindings in the set take effect until Apply runs.
                set.Apply();
            });
        }
    }
}
