/*
 * Binds a settings list row's title and runs the row model's ClickCommand when the whole row is
 * tapped. At tap time it reads the model from the current DataContext.
 */
using System;
using Android.Views;
using Android.Widget;

using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class SettingsRowDefinition : DefinitionViewHolder
    {
        public SettingsRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // Removing the handler before adding it leaves exactly one subscription.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, SettingsRowModel>();
				set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.Title);
				set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // Execute is called with no parameter. A missing ClickCommand, or a DataContext that
            // is not a SettingsRowModel, makes the tap do nothing.
            if (DataContext is SettingsRowModel s)
                s.ClickCommand?.Execute();
        }
    }
}
