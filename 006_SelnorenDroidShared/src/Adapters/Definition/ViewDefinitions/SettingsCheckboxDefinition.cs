/*
 * Binds a checkbox row to a CheckBoxRowModel and sends taps on the whole row to that model's
 * command. The bindings start once a data context is set, while the click handler reads
 * DataContext again on each tap, so a reused holder acts on the row it currently shows.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SettingsCheckboxDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public SettingsCheckboxDefinition(View? itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var checkbox = itemView.FindViewById<CheckedTextView>(Resource.Id.ctvCheck);
            // Unsubscribing first keeps the handler attached only once, so one tap runs the
            // command once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, CheckBoxRowModel>();

                set.Bind(checkbox).For(x => x.Text).To(vm => vm.Title).OneWay();
                set.Bind(checkbox).For(x => x.Enabled).To(vm => vm.Enabled).WithConversion<InvertBoolConverter>().OneWay();
                // Every binding is one-way, so the check mark changes only when the command
                // updates the model's Checked value.
                set.Bind(checkbox).For(x => x.Checked).To(vm => vm.Checked).OneWay();
                set.Apply();
            });
        }

        private void ItemView_Click(object? sender, EventArgs e)
        {
            // Nothing happens when the context is another type, the command is null or CanExecute
            // returns false.
            if (DataContext is CheckBoxRowModel vm && (vm.Command?.CanExecute(vm) == true))
            {
                vm.Command.Execute(vm);
            }
        }
    }
}
