/*
 * Binds one input row of a recycler list to an InputRowModel: a title label, a Material text field
 * whose error text and error state follow the model's validation, and an edit text whose value and
 * keyboard type come from the model.
 */
using Android.Widget;
using Android.Views;
using Google.Android.Material.TextField;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.Extensions;
using Selnoren.Droid.Shared.Converters;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class InputRowDefinition : DefinitionViewHolder
    {
        public InputRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, InputRowModel>();

                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(m => m.Title);

                var tilInput = ItemView.FindViewById<TextInputLayout>(Resource.Id.tilInput);
                // Errors go through a converter to become display text, and the binding is OneWay,
                // so the layout never writes back to the model.
                set.Bind(tilInput).For(x => x.Error).To(vm => vm.Input.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
                // ErrorEnabled is the inverse of IsValid, so the error area opens only while the
                // input is invalid.
                set.Bind(tilInput).For(x => x.ErrorEnabled).To(vm => vm.Input.IsValid).WithConversion<InvertBoolConverter>().OneWay();

                var tietInput = ItemView.FindViewById<TextInputEditText>(Resource.Id.tietInput);
                set.Bind(tietInput).For(x => x.Text).To(vm => vm.Input.Value);
                set.Bind(tietInput).For(x => x.InputType).To(vm => vm.InputTypeEnum).WithConversion<InputTypeConverter>(null);

                set.Apply();
            });
        }
    }
}
