/*
 * Binds a section header in the location detail list: once a Section becomes the holder's data
 * context, its Title is shown in the tvTitle text view.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationDetailHeaderDefinition : DefinitionViewHolder
    {
        public LocationDetailHeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            this.DelayBind(BindView);
        }

        private void BindView()
        {
            // The set is typed against Section, so this holder expects a section model rather than
            // a row model as its data context.
            var set = this.CreateBindingSet<DefinitionViewHolder, Section>();
            set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.Title);
            set.Apply();
        }
    }
}
