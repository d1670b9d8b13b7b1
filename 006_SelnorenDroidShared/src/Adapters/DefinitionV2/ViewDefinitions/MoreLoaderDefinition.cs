/*
 * View holder for a row that binds no data and handles no clicks; all of its behavior comes from
 * the DefinitionViewHolder base built from the given resource id and parent.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class MoreLoaderDefinition : DefinitionViewHolder
    {
        public MoreLoaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
            base(resourceId, parent, context)
        {
        }
    }
}
