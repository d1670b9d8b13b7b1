/*
 * Binds a header row's title text one way to the TranslatedKey of a ChatLastMessageHeaderRow once
 * the holder receives its data context.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class LastMessageHeaderDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public LastMessageHeaderDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, ChatLastMessageHeaderRow>();
                // The title view is looked up when the delayed binding runs. No converter is
                // applied, so TranslatedKey is shown exactly as given.
                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.TranslatedKey).OneWay();
                set.Apply();
            });
        }
    }
}
