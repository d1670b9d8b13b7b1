/*
 * A tappable settings row holder. It binds the label to Title and derives the background and the
 * arrow's visibility from Enabled. A click runs the row's Command, passing the row itself, only
 * when the row is enabled and the command accepts it.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SettingsRowDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public SettingsRowDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            TextView label = itemView.FindViewById<TextView>(Resource.Id.Label);

            ImageView arrow = itemView.FindViewById<ImageView>(Resource.Id.Arrow);

            // Unsubscribing first leaves at most one handler attached to this view, so one tap
            // runs the command once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<SettingsRowDefinition, SettingsRow>();
                
                set.Bind(label).For(x => x.Text).To(vm => vm.Title).OneWay();
                set.Bind(itemView).For(x => x.Background).To(vm => vm.Enabled).WithConversion<SettingsBackgroundConverter>();
                // Enabled true shows the arrow and false hides it.
                set.Bind(arrow).For(x => x.Visibility).To(vm => vm.Enabled).WithConversion<MvxVisibilityValueConverter>();

                set.Apply();
            });
        }

        /// <summary>
        /// Reads DataContext at click time instead of capturing a row, so the handler follows
        /// whatever row is currently bound. A null or non-SettingsRow context does nothing.
        /// </summary>
        private void ItemView_Click(object sender, System.EventArgs e)
        {
            if (DataContext is SettingsRow row)
            {
                if (row.Enabled)
                {
                    // Both CanExecute and Execute receive the row, so one shared command can tell
                    // which row was tapped.
                    if (row.Command != null && row.Command.CanExecute(row))
                    {
                        row.Command.Execute(row);
                    }
                }
            }
        }
    }
}
