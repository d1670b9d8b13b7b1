/*
 * Displays a single value row by binding the tvValue text view one way to ValueRowModel.Value.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ValueRowDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ValueRowDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Binding waits until the holder has a data context, and the view is looked up at that
            // point. Because the binding is one way, changes in the view never reach the model.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, ValueRowModel>();
                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvValue)).For(x => x.Text).To(vm => vm.Value).OneWay();
                set.Apply();
            });
        }
    }
}
