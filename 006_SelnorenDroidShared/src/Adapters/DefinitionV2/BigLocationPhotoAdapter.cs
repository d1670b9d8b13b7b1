/*
 * Builds the rows for a photo list: two spacer rows with the value 15, then one BigLocationPhoto
 * row per item of ItemsSource, followed by a full refresh. A null source clears the rows and still
 * notifies the view.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class BigLocationPhotoAdapter : DefinitionBaseAdapter
    {
        public BigLocationPhotoAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }

            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, 15));
            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, 15));

            // Null items are dropped, so a source [a, null, b] yields four rows: two spacers, a
            // and b.
            foreach (var section in ItemsSource.Cast<object>().Where(x => x != null))
            {
                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.BigLocationPhoto, section));
            }

            NotifyDataSetChanged();
        }
    }
}
