/*
 * Shows a single text from a ValueRowModel: tvValue follows the model's Value one way, with no
 * click handling.
 */
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core;
using Selnoren.Core.Models.List;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class ValueRowDefinition : DefinitionViewHolder
    {
        public ValueRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // Runs once the first data context is set; later context changes update the same
            // bindings.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ValueRowDefinition, ValueRowModel>();

                var value = ItemView.FindViewById<TextView>(Resource.Id.tvValue);
                set.Bind(value).For(x => x.Text).To(vm => vm.Value).OneWay();

                set.Apply();
            });
        }
    }
}
