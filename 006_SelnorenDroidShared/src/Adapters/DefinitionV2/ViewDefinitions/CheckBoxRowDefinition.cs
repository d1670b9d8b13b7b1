/*
 * Shows a checkable row bound one way to a CheckBoxRowModel and turns taps on the whole row into a
 * call of the model's Command. The click handler reads the current data context on each tap, so a
 * reused holder acts on the model it is showing.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using Selnoren.Core.Models.Settings;
using MvvmCross.Binding.BindingContext;
using Selnoren.Droid.Shared.Converters;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class CheckBoxRowDefinition : DefinitionViewHolder
    {
        public CheckBoxRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(
            resourceId, parent, context)
        {
            var ctvCheck = ItemView.FindViewById<CheckedTextView>(Resource.Id.ctvCheck);

            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
            
            // Bindings wait until a data context arrives. Checked is bound one way, so the check
            // mark changes only when the model's Checked value changes.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<CheckBoxRowDefinition, CheckBoxRowModel>();

                set.Bind(ctvCheck).For(x => x.Text).To(vm => vm.Title).OneWay();
                set.Bind(ctvCheck).For(x => x.Enabled).To(vm => vm.Enabled).WithConversion(new InvertBoolConverter()).OneWay();
                set.Bind(ctvCheck).For(x => x.Checked).To(vm => vm.Checked).OneWay();

                set.Apply();
            });
        }

        void ItemView_Click(object sender, System.EventArgs e)
        {
            var obj = DataContext as CheckBoxRowModel;
            // Nothing runs when the context is not a CheckBoxRowModel, Command is null, or
            // CanExecute returns false.
            if (obj != null && (obj.Command?.CanExecute(obj) ?? false))
            {
                obj.Command.Execute(obj);
            }
        }

    }    
}
