/*
 * Binds one balance-history row from a PrepaidModel: an image, a name, a date/time with its own
 * color, the mutation and the balance after it. All view lookups happen once, in the constructor.
 * The bindings are created later, when a data context is set.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using System;
using Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Selnoren.Droid.Shared.Converters;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SaldoHistoryDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public SaldoHistoryDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var iv_image = itemView.FindViewById<ImageView>(Resource.Id.iv_image);
            var txt_name = itemView.FindViewById<TextView>(Resource.Id.txt_name);
            var txt_datetime = itemView.FindViewById<TextView>(Resource.Id.txt_datetime);
            var txt_mutation = itemView.FindViewById<TextView>(Resource.Id.txt_mutation);
            var txt_balanceafter = itemView.FindViewById<TextView>(Resource.Id.txt_balanceafter);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, PrepaidModel>();
                // The model's Image value passes through StringIdToDrawableConverter to produce
                // the ImageView's Drawable, and this binding uses the default mode rather than
                // OneWay.
                set.Bind(iv_image).For(x => x.Drawable).To(vm => vm.Image).WithConversion<StringIdToDrawableConverter>();
                set.Bind(txt_name).For(x => x.Text).To(vm => vm.Name).OneWay();
                set.Bind(txt_datetime).For(x => x.Text).To(vm => vm.DateTime).OneWay();
                // txt_datetime gets two bindings, one for its text and one for its color, and the
                // color is converted from DateTimeColor to a native color.
                set.Bind(txt_datetime).For(x => x.BindTextColor()).To(vm => vm.DateTimeColor).WithConversion<MvxNativeColorValueConverter>();
                // Mutation and BalanceAfter are shown as the model gives them, with no converter.
                set.Bind(txt_mutation).For(x => x.Text).To(vm => vm.Mutation).OneWay();
                set.Bind(txt_balanceafter).For(x => x.Text).To(vm => vm.BalanceAfter).OneWay();
                set.Apply();
            });
        }
    }
}
