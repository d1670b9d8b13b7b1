/*
 * Binds a key/value row so that two TextViews show a KeyValueRowModel's translated key and
 * translated value. The value's text color also follows the model. The bindings are built lazily,
 * once a data context has been assigned.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class KeyValueDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public KeyValueDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var key = itemView.FindViewById<TextView>(Resource.Id.Key);
            var value = itemView.FindViewById<TextView>(Resource.Id.Value);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, KeyValueRowModel>();
                set.Bind(key).For(x => x.Text).To(vm => vm.TranslatedKey).OneWay();
                set.Bind(value).For(x => x.Text).To(vm => vm.TranslatedValue).OneWay();
                // MvxNativeColorValueConverter turns the model's ValueTextColor into an Android
                // color for BindTextColor, and OneWay sends changes only from the model to the
                // view.
                set.Bind(value).For(x => x.BindTextColor()).To(vm => vm.ValueTextColor).WithConversion<MvxNativeColorValueConverter>().OneWay();
                // Apply activates every binding in the set, and without it none of the three takes
                // effect.
                set.Apply();
            });
        }
    }
}
