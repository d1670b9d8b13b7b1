/*
 * Shows a row titled by a ClickableRowModel's TranslatedKey and runs the model's ClickCommand when
 * the whole row is tapped. The title binding waits until a data context is set, while the handler
 * reads the context at tap time.
 */
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core;
using Selnoren.Core.Models.List;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class ClickableRowDefinition : DefinitionViewHolder
    {
        public ClickableRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // Removing the handler before adding it leaves it subscribed only once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
            var value = ItemView.FindViewById<TextView>(Resource.Id.Value);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ClickableRowDefinition, ClickableRowModel>();
                var labelTitle = ItemView.FindViewById<TextView>(Resource.Id.tvTitle);

                set.Bind(labelTitle).For(x => x.Text).To(vm => vm.TranslatedKey).OneWay();
                set.Apply();
            });
        }

        void ItemView_Click(object sender, System.EventArgs e)
        {
            var obj = DataContext as ClickableRowModel;
            if (obj != null)
            {
                // Executes without an argument. A null context or a null command makes the tap do
                // nothing.
                obj.ClickCommand?.Execute();
            }
        }
    }
}
