/*
 * A location row holder that gives its spinner a dedicated LocationDropDownAdapter. It binds that
 * adapter's ItemsSource to DropDownItems and the spinner's selected item to SelectedObject.
 */
using Android.Views;
using Selnoren.Core.Models.Settings;
using Selnoren.Droid.Shared.Adapters.Spinner;
using Selnoren.Droid.Shared.Services;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SettingsLocationDropDownDefinition : BaseSettingsDropDownDefinition
    {
        public SettingsLocationDropDownDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            LocationDropDownAdapter adapter = new LocationDropDownAdapter(itemView.Context, context);
            
            // The adapter is set before the delayed bindings run, so the bound items reach it
            // rather than a default adapter. The base listener then indexes DropDownItems by the
            // position this adapter reports.
            _spinner.Adapter = adapter;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<SettingsLocationDropDownDefinition, SettingsRow>();
                
                // The items are bound on the adapter, not the spinner, so the adapter decides how
                // each location is drawn.
                set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.DropDownItems).OneWay();
                set.Bind(_spinner).For(x => x.BindSelectedItem()).To(vm => vm.SelectedObject);

                set.Apply();
            });
        }
    }
}
