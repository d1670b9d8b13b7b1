/*
 * A view holder for a read-only settings row. After a SettingsKeyValueRowModel becomes its data
 * context, it binds the model's Title and Value into tvTitle and tvValue, with no click handling.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class SettingsKeyValueRowDefinition : DefinitionViewHolder
    {
        public SettingsKeyValueRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
            : base(resourceId, parent, context)
        {
            // The bindings are built inside DelayBind, so they attach only when the row model is
            // assigned, not when the view is inflated.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, SettingsKeyValueRowModel>();

                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)!).For(x => x.Text).To(vm => vm.Title);
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvValue)!).For(x => x.Text).To(vm => vm.Value);

                set.Apply();
            });
        }
    }
}
