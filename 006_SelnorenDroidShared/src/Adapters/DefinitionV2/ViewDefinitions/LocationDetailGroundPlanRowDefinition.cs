/*
 * Shows a ground plan row of the location detail list: an image taken from the row's ImagePath,
 * and a button whose label and click come from the row model.
 */
using Android.Views;
using Google.Android.Material.Button;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    /// <summary>
    /// The view definition for a ground plan row in the location detail page.
    /// </summary>
    public class LocationDetailGroundPlanRowDefinition : DefinitionViewHolder
    {
        public LocationDetailGroundPlanRowDefinition(int viewResourceId, ViewGroup parent, IMvxAndroidBindingContext context)
          : base(viewResourceId, parent, context)
        {
            // Bindings are deferred through DelayBind, so BindView runs against the row model that
            // becomes the data context rather than during construction.
            this.DelayBind(BindView);
        }

        private void BindView()
        {
            MaterialButton btnOpenGroundPlan = ItemView.FindViewById<MaterialButton>(Resource.Id.btnOpenGroundPlan);
            var set = this.CreateBindingSet<DefinitionViewHolder, LocationDetailMapImageRowModel>();
            // The row's ImagePath is bound to the image view's Base64 property.
            set.Bind(ItemView.FindViewById<UrlImageView>(Resource.Id.uivPhoto)).For(x => x.Base64).To(vm => vm.ImagePath);
            set.Bind(btnOpenGroundPlan).For(x => x.Text).To(vm => vm.OpenMapLabel);
            set.Bind(btnOpenGroundPlan).For(x => x.BindClick()).To(vm => vm.ClickCommand);
            // None of the three bindings above exist until Apply runs.
            set.Apply();
        }
    }
}
