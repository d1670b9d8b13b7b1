/*
 * Row view for an add phone number entry: its title text shows the row's label, and tapping that
 * text runs the row's command.
 */
using Android.Views;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class AddMobileRowDefinition : DefinitionViewHolder
    {
        public AddMobileRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // Bindings are set up once the holder has a data context, so they follow whichever
            // AddPhoneNumberRowModel the holder is given later.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<AddMobileRowDefinition, AddPhoneNumberRowModel>();
                TextView tvTitle = ItemView.FindViewById<TextView>(Resource.Id.tvTitle);

                set.Bind(tvTitle)
                    .For(x => x.Text)
                    .To(vm => vm.Label);

                // Only the title view is clickable through this binding, not the whole row.
                set.Bind(tvTitle)
                    .For(x => x.BindClick())
                    .To(vm => vm.ClickCommand);
                set.Apply();
            });
        }
    }
}
