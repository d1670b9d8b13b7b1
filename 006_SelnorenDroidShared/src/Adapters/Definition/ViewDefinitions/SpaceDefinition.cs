/*
 * Sizes a spacer row from its data context, read as a height in dp, with a fixed default when the
 * context is not an int.
 */
using Android.Util;
using Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class SpaceDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public SpaceDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context) { }

        /// <summary>
        /// The height is written into the existing LayoutParameters. An int context of 24 gives 24
        /// dp converted to pixels for the screen density, and any other context gives 10 dp. The
        /// cast drops fractional pixels.
        /// </summary>
        public override void Initialize()
        {
            if (DataContext is int spaceHeight)
            {
                ItemView.LayoutParameters.Height = (int)ItemView.Context.ConvertToPx(spaceHeight, ComplexUnitType.Dip);
            }
            else
            {
                ItemView.LayoutParameters.Height = (int)ItemView.Context.ConvertToPx(10, ComplexUnitType.Dip);
            }
        }
    }
}
