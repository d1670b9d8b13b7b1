/*
 * Binds a settings section header row: the Section model's Title is shown in the tvTitle text
 * view. The binding is deferred with DelayBind until a data context is available.
 */
using Android.Views;
using Selnoren.Core.Models.List;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;

public class SettingsHeaderDefinition : DefinitionViewHolder
{
    public SettingsHeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
        base(resourceId, parent, context)
    {
        this.DelayBind(() =>
        {
            var set = this.CreateBindingSet<DefinitionViewHolder, Section>();

            // Title is the only binding, so the row shows nothing else from the Section.
            set.Bind(ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle)).For(x => x.Text)
                .To(vm => vm.Title);

            set.Apply();
        });
    }
}
