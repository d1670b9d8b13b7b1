/*
 * A row with no bindings or click handling. What it shows comes only from the layout given by
 * resourceId.
 */
using Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class DividerDefinition : DefinitionViewHolder
    {
        public DividerDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(
            resourceId, parent, context)
        {

        }        
    }
}
