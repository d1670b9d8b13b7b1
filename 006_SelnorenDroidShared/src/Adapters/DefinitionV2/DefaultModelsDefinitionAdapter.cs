/*
 * Rebuilds the row list from a flat ItemsSource, choosing a view type from each item's runtime
 * model type and keeping the source order. Each call clears the previous rows first, and a null
 * source ends with an empty, refreshed list.
 */
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class DefaultModelsDefinitionAdapter : DefinitionBaseAdapter
    {
        public DefaultModelsDefinitionAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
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

            foreach (var section in ItemsSource)
            {
                // The first matching case wins, and an item of any other type, or null, adds no
                // row, so the list can be shorter than the source.
                switch (section)
                {
                    case SettingsRowModel x:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SettingsRow,
                            x));
                        break;

                    case InvoiceRowModel x:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.InvoiceRow,
                            x));
                        break;

                    // Spacers carry a fixed 20 as their data; nothing from the SpaceRowModel
                    // itself is passed on.
                    case SpaceRowModel _:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SpaceRow,
                            20));
                        break;

                    case SessionQuestionModel x:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SessionQuestionInput,
                            x));
                        break;

                    case SessionQuestionLengthModel x:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.SessionQuestionLength,
                            x));
                        break;

                    case ButtonActionRowModel x:
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Button,
                            x));
                        break;
                }
            }

            // One refresh after the loop, rather than one per row, tells the view to rebind every
            // position.
            NotifyDataSetChanged();
        }
    }
}
