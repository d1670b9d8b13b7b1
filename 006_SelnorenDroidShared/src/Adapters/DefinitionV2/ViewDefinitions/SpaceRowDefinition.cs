/*
 * Fixes the height of an empty spacer row from its data context. An int data context is read as a
 * height in density-independent pixels, and any other value falls back to 10 dp. No bindings are
 * used, so the height is set in Initialize.
 */
using Android.Util;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;

public class SpaceRowDefinition : DefinitionViewHolder
{
    public SpaceRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
        base(resourceId, parent, context)
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        // The data context is the raw number of dp, for example 24, and not a model object.
        if (DataContext is int value)
        {
            // ConvertToPx turns the dp value into pixels, and the int cast drops any fractional
            // pixel.
            ItemView.LayoutParameters.Height = (int)ItemView.Context.ConvertToPx(value, ComplexUnitType.Dip);
        }
        else
        {
            // A null or non-int data context still gives a visible 10 dp gap.
            ItemView.LayoutParameters.Height = (int)ItemView.Context.ConvertToPx(10, ComplexUnitType.Dip);
        }
    }
}
