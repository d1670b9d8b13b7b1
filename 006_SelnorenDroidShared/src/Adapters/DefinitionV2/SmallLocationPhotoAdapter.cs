/*
 * Shows every non-null item of the source as a small location photo, without checking the item's
 * type. The list is rebuilt from scratch and rebound on each call.
 */
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;
using Syretia.BuildingBlocks.Mobile.Droid.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.Models;
using MvvmCross;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using static System.Net.Mime.MediaTypeNames;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Enums;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class SmallLocationPhotoAdapter : DefinitionBaseAdapter
    {
        public SmallLocationPhotoAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            // A missing or empty source leaves no rows. For a null source the rebind still runs,
            // so earlier rows are removed.
            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }
            foreach (var row in ItemsSource)
            {
                if (row != null)
                {
                    // The item itself becomes the binding data for the photo view.
                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SmallLocationPhoto, row));
                }

            }
            NotifyDataSetChanged();
        }
    }
}
