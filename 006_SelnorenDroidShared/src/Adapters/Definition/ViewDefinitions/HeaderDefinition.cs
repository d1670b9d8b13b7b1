/*
 * Binds a list section header row so that its label TextView shows the Title of the bound Section.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class HeaderDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public HeaderDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // The label is looked up once, here in the constructor, and the deferred binding
            // closure below captures it.
            var name = itemView.FindViewById<TextView>(Resource.Id.Label);

            // DelayBind waits to build the set until a data context exists, so the typed binding
            // to Section is applied once the adapter assigns one.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, Section>();
                set.Bind(name).For(x => x.Text).To(vm => vm.Title).OneWay();
                set.Apply();
            });
        }
    }
}
