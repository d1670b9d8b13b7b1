/*
 * A language row holder that binds its spinner once the data context arrives. Items go one way
 * from DropDownItems and the selected item to SelectedObject, while running the command is left to
 * the base listener.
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
    public class SettingsLanguageDropDownDefinition : BaseSettingsDropDownDefinition
    {
        public SettingsLanguageDropDownDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // DelayBind holds the binding set back until the holder gets its DataContext, so the
            // SettingsRow properties exist when the bindings apply.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<SettingsLanguageDropDownDefinition, SettingsRow>();
                
                // Items go onto the spinner's own ItemsSource, so its default adapter renders
                // them.
                set.Bind(_spinner).For(x => x.ItemsSource).To(vm => vm.DropDownItems).OneWay();
                set.Bind(_spinner).For(x => x.BindSelectedItem()).To(vm => vm.SelectedObject);

                set.Apply();
            });
        }
    }
}
