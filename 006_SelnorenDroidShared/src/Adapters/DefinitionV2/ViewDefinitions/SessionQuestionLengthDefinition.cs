/*
 * Binds a length question row to a SessionQuestionLengthModel, with one edit field for meters and
 * one for centimeters. The constructor finds both fields once, and the bindings are made later
 * through DelayBind. Both fields share the model's single IsValid flag, so their error borders
 * always switch on and off together.
 */
using Android.Views;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Views.Components;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class SessionQuestionLengthDefinition : DefinitionViewHolder
    {
        public SessionQuestionLengthDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
            base(resourceId, parent, context)
        {
            // Both fields are looked up once per view holder and used by the deferred binding
            // closure below, so each lookup is not repeated on every rebind.
            var etM = ItemView.FindViewById<ErrorBorderEditText>(Resource.Id.etM);
            var etCM = ItemView.FindViewById<ErrorBorderEditText>(Resource.Id.etCM);

            // The binding set is built inside DelayBind rather than right away, so the bindings
            // are made against the model that is later set as this holder's data context.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, SessionQuestionLengthModel>();

                set.Bind(ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle)).For(x => x.Text)
                    .To(vm => vm.Title);

                set.Bind(etM).For(x => x.Text).To(vm => vm.Meters);
                set.Bind(etM).For(x => x.BindClick()).To(vm => vm.MeterClickCommand);
                // InvertBoolConverter flips IsValid, so the field shows an error when the model
                // reports invalid: IsValid false becomes HasError true.
                set.Bind(etM).For(x => x.HasError).To(vm => vm.IsValid).WithConversion<InvertBoolConverter>(null);

                set.Bind(etCM).For(x => x.Text).To(vm => vm.Centimeters);
                set.Bind(etCM).For(x => x.BindClick()).To(vm => vm.CentimeterClickCommand);
                // This is the same IsValid source as the meters field, so one invalid value marks
                // both fields at once.
                set.Bind(etCM).For(x => x.HasError).To(vm => vm.IsValid).WithConversion<InvertBoolConverter>(null);

                set.Apply();
            });
        }
    }
}
