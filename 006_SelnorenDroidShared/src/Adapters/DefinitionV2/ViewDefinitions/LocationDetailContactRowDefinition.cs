/*
 * Binds a tappable contact row on the location detail screen to a
 * LocationDetailContactInformationRowModel: an icon resolved from the model's image path, a label
 * whose text and color come from the model, and a click on the whole row that runs the model's
 * command.
 */
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.Extensions;
using MvvmCross.Platforms.Android.Binding;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Plugin.Color;
using MvvmCross.Platforms.Android;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LocationDetailContactRowDefinition : DefinitionViewHolder
    {
        public LocationDetailContactRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            // The label is looked up once, so its text binding and its color binding both target
            // the same view.
            var tvLabel = ItemView.FindViewById<TextView>(Resource.Id.tvLabel);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, LocationDetailContactInformationRowModel>();

                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivImage))
                    .For(x => x.Drawable)
                    .To(m => m.ImagePath)
                    .WithConversion<StringIdToDrawableConverter>();

                set.Bind(tvLabel)
                    .For(x => x.Text)
                    .To(m => m.Value);

                // LabelColor is turned into a native Android color by the MvvmCross color
                // converter before it is applied as the text color.
                set.Bind(tvLabel)
                    .For(x => x.BindTextColor())
                    .To(m => m.LabelColor)
                    .WithConversion<MvxNativeColorValueConverter>();

                set.Bind(ItemView)
                    .For(x => x.BindClick())
                    .To(m => m.ClickCommand);

                set.Apply();
            });
        }
    }
}
