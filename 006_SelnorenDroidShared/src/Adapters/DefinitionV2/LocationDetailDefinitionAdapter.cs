/*
 * Builds the location detail screen from a list of sections: a header row for each titled section,
 * one row per recognised item model, and spacer rows around the content. Sections ["A" with a
 * description, an untitled one with services, "B" with a show-all item] give: spacer 15, header A,
 * description, services, spacer 30, header B, spacer 10, show-all, spacer 30.
 */
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class LocationDetailDefinitionAdapter : DefinitionBaseAdapter
    {
        public LocationDetailDefinitionAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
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

            // Set to false after the first header, so every later header gets a 30 spacer before
            // it, while the first sits right under the leading 15 spacer.
            var firstTimeLocationDetailHeader = true;

            // Cast<Section> throws InvalidCastException during iteration on an element that is not
            // a Section, and a null element fails on section.Title.
            foreach (var section in ItemsSource.Cast<Section>())
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    if (!firstTimeLocationDetailHeader)
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, 30));

                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailHeader, section));
                    firstTimeLocationDetailHeader = false;
                }

                // A section with no items can still contribute its header.
                if (section.Items == null)
                    continue;

                foreach (var item in section.Items)
                {
                    // A null item is skipped; the remaining rows, the trailing spacer and
                    // NotifyDataSetChanged still follow.
                    if (item == null)
                        continue;

                    // Items of any type not listed add no row.
                    switch (item)
                    {
                        case LocationDetailDescriptionRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailDescriptionRow,
                                x));
                            break;

                        // Contact information models map to LocationDetailContactRow, and the Info
                        // variant below maps to LocationDetailContactInformationRow.
                        case LocationDetailContactInformationRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailContactRow,
                                x));
                            break;

                        case LocationDetailContactInformationInfoRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailContactInformationRow,
                                x));
                            break;

                        case LocationDetailServicesRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailServiceRow,
                                x));
                            break;

                        case LocationDetailMapImageRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailGroundPlanRow,
                                x));
                            break;

                        case ShowAllRowModel x:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, 10));
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationDetailShowAllRow, x));
                            break;
                    }
                }
            }
            // The closing 30 spacer is added even when no section produced a row.
            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow, 30));

            NotifyDataSetChanged();
        }
    }
}
