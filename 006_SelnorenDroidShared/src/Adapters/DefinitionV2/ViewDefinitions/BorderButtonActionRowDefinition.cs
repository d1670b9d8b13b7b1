/*
 * Holder for a bordered button row: the button text follows the row's Title, and a press runs the
 * row's Command with the row itself as the argument.
 */
using System;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class BorderButtonActionRowDefinition : DefinitionViewHolder
    {
        public BorderButtonActionRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            var btnButton = ItemView.FindViewById<Button>(Resource.Id.btnButton);

            // Without the button view, the holder neither binds nor reacts to presses.
            if (btnButton == null)
            {
                return;
            }

            btnButton.Click -= ItemView_Click;
            btnButton.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, BorderButtonActionRowModel>();

                set.Bind(btnButton)
                    .For(x => x.Text)
                    .To(vm => vm.Title);
                set.Apply();
            });
        }

        /// <summary>
        /// Runs only if the current data context is a BorderButtonActionRowModel whose command
        /// accepts it, so presses on an unbound holder do nothing.
        /// </summary>
        private void ItemView_Click(object sender, EventArgs e)
        {
            var data = DataContext as BorderButtonActionRowModel;

            if (data is not null && data.Command is not null && data.Command.CanExecute(data))
            {
                data.Command.Execute(data);
            }
        }
    }
}
