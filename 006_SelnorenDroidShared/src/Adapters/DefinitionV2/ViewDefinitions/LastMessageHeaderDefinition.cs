/*
 * Shows a chat header row whose tvTitle text follows the TranslatedKey of a
 * ChatLastMessageHeaderRow one way. It has no click handling.
 */
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core;
using Selnoren.Core.Models.List.Rows;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LastMessageHeaderDefinition : DefinitionViewHolder
    {
        public LastMessageHeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // The binding set is built only when a data context arrives, so the title view is
            // looked up at that point too.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<LastMessageHeaderDefinition, ChatLastMessageHeaderRow>();
                var labelTitle = ItemView.FindViewById<TextView>(Resource.Id.tvTitle);
                set.Bind(labelTitle).For(x => x.Text).To(vm => vm.TranslatedKey).OneWay();
                set.Apply();
            });
        }
    }
}
