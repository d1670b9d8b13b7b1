/*
 * View holder for a notification checkbox row. The checkbox text, enabled state and checked state
 * follow the bound NotificationModel, and tapping the whole row runs that model's command. The
 * bindings are set up lazily, once a data context is available.
 */
using Android.Widget;
using Android.Views;

using MvvmCross.Platforms.Android.Binding.BindingContext;

using Selnoren.Core.Models.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class AnalyticsCheckboxDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public AnalyticsCheckboxDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var checkbox = itemView.FindViewById<CheckedTextView>(Resource.Id.Checkbox);

            // Removing before adding keeps at most one subscription of this handler on the row
            // view.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<AnalyticsCheckboxDefinition, NotificationModel>();
                set.Bind(checkbox).For(x => x.Text).To(vm => vm.Title).OneWay();
                // Enabled is the inverse of Locked, so a locked notification shows a disabled
                // checkbox.
                set.Bind(checkbox).For(x => x.Enabled).To(vm => vm.Locked).WithConversion<InvertBoolConverter>().OneWay();
                set.Bind(checkbox).For(x => x.Checked).To(vm => vm.NotificationChecked).OneWay();
                set.Apply();
            });
        }

        private void ItemView_Click(object sender, System.EventArgs e)
        {
            if (DataContext is NotificationModel notificationModel)
            {
                // A null command counts as not executable, so the tap is ignored.
                if (notificationModel.Command?.CanExecute(notificationModel) ?? false)
                {
                    notificationModel.Command.Execute(notificationModel);
                }
            }
        }
    }
}
