/*
 * Shows a list row as a single button whose text follows the row model's Title and whose tap runs
 * the row's ClickCommand. The constructor attaches the click handler and defers the binding until
 * a row model arrives. At tap time the handler reads the current DataContext, so a recycled holder
 * acts for the row it now shows.
 */
using System;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using System.Windows.Input;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class ButtonDefinition : DefinitionViewHolder
    {
        public ButtonDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            var btnButton = ItemView.FindViewById<Button>(Resource.Id.btnButton);
            // Without a btnButton view, the holder gets neither the click handler nor the binding.
            if (btnButton == null)
                return;

            btnButton.Click -= ItemView_Click;
            btnButton.Click += ItemView_Click;
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, ButtonActionRowModel>();
				set.Bind(btnButton).For(x => x.Text).To(vm => vm.Title);
                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            if (DataContext is not ButtonActionRowModel button)
                return;

            // The command runs only when ClickCommand is an ICommand that accepts this row. The
            // row model itself is passed as the parameter.
            if (button.ClickCommand is ICommand command && command.CanExecute(button))
                command.Execute(button);
        }
    }


}
