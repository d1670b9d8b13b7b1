/*
 * Displays a SettingsRow as a title with a switch. Row clicks are routed to the row's Command, and
 * the bindings are set up only after a data context exists.
 */
using Android.Views;
using System;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Widget;
using Selnoren.Core.Models.Settings;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SettingsSwitchDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public SettingsSwitchDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Unsubscribing first leaves a single handler if this runs more than once on the same
            // view.
            itemView.Click -= ItemView_Click;
            itemView.Click += ItemView_Click;
            
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, SettingsRow>();
                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvNotifications))
                    .For(x => x.Text)
                    .To(vm => vm.Title)
                    .OneWay();

                // This binding is one-way, so flipping the Switch never writes back to
                // SwitchValue. The model changes only through the row click command.
                set.Bind(itemView.FindViewById<Switch>(Resource.Id.swNotifications))
                    .For(x => x.Checked)
                    .To(vm => vm.SwitchValue)
                    .OneWay();

                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            if (DataContext is SettingsRow row)
            {
                // If Command is null, the null-conditional call yields null and ?? turns it into
                // false, so Execute is never reached.
                if (row.Command?.CanExecute(row) ?? false)
                {
                    row.Command.Execute(row);
                }
            }
        }
    }
}
