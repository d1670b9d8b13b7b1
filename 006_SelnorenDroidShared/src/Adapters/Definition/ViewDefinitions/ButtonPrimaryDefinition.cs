/*
 * Holder for a single-button row. The button's text is bound to the row model's Title. A tap runs
 * the model's ClickCommand, with the model itself as the parameter.
 */
using System;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ButtonPrimaryDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ButtonPrimaryDefinition(View itemView, IMvxAndroidBindingContext context)
            : base(itemView, context)
        {
            var btnButton = itemView.FindViewById<Button>(Resource.Id.btnButton);
            // Removing before adding keeps exactly one handler attached to this button.
            btnButton.Click -= ItemView_Click;
            btnButton.Click += ItemView_Click;

            // Deferred until a DataContext is set, which happens in OnBindViewHolder.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ButtonPrimaryDefinition, ButtonActionRowModel>();
                set.Bind(btnButton).For(x => x.Text).To(vm => vm.Title);
                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // DataContext is read at click time so a recycled holder acts on the row it currently
            // shows. Non-button data is ignored.
            if (!(DataContext is ButtonActionRowModel item)) return;
            // Nothing happens when the command is null or CanExecute returns false.
            if (item.ClickCommand != null && item.ClickCommand.CanExecute(item))
                item.ClickCommand.Execute(item);
        }
    }
}
