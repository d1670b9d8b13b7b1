/*
 * Binds a subscription info row in settings to a SettingsSubscriptionInfoRowModel. The model's
 * Value fills the title text, and its Image is turned into the ImageView's drawable. Both bindings
 * are deferred with DelayBind.
 */
using Android.Views;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;

public class SettingsSubscriptionInfoRowDefinition : DefinitionViewHolder
{
    public SettingsSubscriptionInfoRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
        base(resourceId, parent, context)
    {
        this.DelayBind(() =>
        {
            var set = this.CreateBindingSet<DefinitionViewHolder, SettingsSubscriptionInfoRowModel>();

            // The title view shows the model's Value, not a property named Title.
            set.Bind(ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.Value);
            // Image is a string identifier, and StringIdToDrawableConverter maps it to the
            // Drawable that the ImageView needs.
            set.Bind(ItemView.FindViewById<Android.Widget.ImageView>(Resource.Id.ivImage)).For(x => x.Drawable).To(vm => vm.Image).WithConversion<StringIdToDrawableConverter>(null);

            set.Apply();
        });
    }
}
