/*
 * Binds a session question row: a title and an ErrorBorderEditText whose text, input type and
 * error border come from the SessionQuestionModel. The bindings are applied once a data context
 * arrives. The field's value and validity both come from the model's ValidatableObject, and the
 * row has no click handling.
 */
using Android.Views;
using Android.Widget;

using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Views.Components;

using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class SessionQuestionInputDefinition : DefinitionViewHolder
    {
        public SessionQuestionInputDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            var etInput = ItemView.FindViewById<ErrorBorderEditText>(Resource.Id.etInput);
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, SessionQuestionModel>();
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.Title);
                set.Bind(etInput).For(x => x.Text).To(vm => vm.ValidatableObject.Value);
                // InputTypeConverter maps the model's InputType onto the field's Android input
                // type.
                set.Bind(etInput).For(x => x.InputType).To(vm => vm.InputType).WithConversion(new InputTypeConverter());
                // HasError is the inverse of IsValid: IsValid false shows the error border, and
                // IsValid true clears it.
                set.Bind(etInput).For(x => x.HasError).To(vm => vm.ValidatableObject.IsValid).WithConversion(new InvertBoolConverter());
                set.Apply();
            });
        }
    }
}
