/*
 * Shows one label in a location-detail contact-information row by binding the tvLabel TextView to
 * the Label of a LocationDetailContactInformationInfoRowModel.
 */
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.Extensions;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationDetailContactInformationRowDefinition : DefinitionViewHolder
    {
        public LocationDetailContactInformationRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // The bindings are declared inside DelayBind, so they are set up later rather than
            // while the constructor runs.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, LocationDetailContactInformationInfoRowModel>();
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvLabel))
                    .For(x => x.Text) 
                    .To(m => m.Label); 
                // Apply activates the declared binding; until then the label shows no model value.
                set.Apply();
            });
        }
    }
}
