/*
 * A view holder for a settings header row. Once a SettingsEditHeaderRowModel is its data context,
 * it shows the model's Title and links the edit icon's visibility and taps to EditVisible and
 * ClickCommand.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class SettingsEditHeaderDefinition : DefinitionViewHolder
    {
        public SettingsEditHeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
            : base(resourceId, parent, context)
        {
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, SettingsEditHeaderRowModel>();

                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)!).For(x => x.Text).To(vm => vm.Title);

                // The edit view is looked up once and bound twice, so hiding it through
                // EditVisible also removes the tap target for ClickCommand.
                var editButton = ItemView.FindViewById(Resource.Id.ivEdit)!;
                set.Bind(editButton).For(x => x.BindVisible()).To(vm => vm.EditVisible);
                set.Bind(editButton).For(x => x.BindClick()).To(vm => vm.ClickCommand);

                set.Apply();
            });
        }
    }
}
