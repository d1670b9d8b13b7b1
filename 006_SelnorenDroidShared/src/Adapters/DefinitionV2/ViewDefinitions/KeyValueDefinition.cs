/*
 * Shows a key and value pair from a KeyValueRowModel. Once a data context is set, it binds the key
 * text, the value text and the value's text color one way. It has no click handling.
 */
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core;
using Selnoren.Core.Models.List;


namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class KeyValueDefinition : DefinitionViewHolder
    {
        public KeyValueDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // The value view is looked up once here and used by both value bindings below.
            var value = ItemView.FindViewById<TextView>(Resource.Id.Value);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<KeyValueDefinition, KeyValueRowModel>();

                var labelKey = ItemView.FindViewById<TextView>(Resource.Id.Key);
                set.Bind(labelKey).For(x => x.Text).To(vm => vm.TranslatedKey).OneWay();

                set.Bind(value).For(x => x.Text).To(vm => vm.TranslatedValue).OneWay();
                // ValueTextColor goes through MvxNativeColorValueConverter to become an Android
                // color before BindTextColor applies it.
                set.Bind(value).For(x => x.BindTextColor()).To(vm => vm.ValueTextColor).WithConversion<MvxNativeColorValueConverter>().OneWay();

                set.Apply();
            });
        }
    }
}
