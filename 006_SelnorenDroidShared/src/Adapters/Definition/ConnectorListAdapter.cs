/*
 * Flattens the bound Sections into the Definitions list the adapter renders, then tells the
 * RecyclerView to redraw. Each titled section adds a Header row, each ConnectorModel item a
 * Connector row, and each non-null item a trailing Divider.
 */
using Selnoren.Core.Models.List;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ConnectorListAdapter : DefinitionBaseAdapter
    {
        public ConnectorListAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            // Cleared first so a rebuild replaces the previous rows instead of appending to them.
            Definitions.Clear();

            // With no sections the list stays empty but is still announced, so stale rows
            // disappear.
            if (Sections == null)
            {
                NotifyDataSetChanged();
                return;
            }

            foreach (var section in Sections)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Definitions.Add(new Definition(ViewType.Header, section));
                }

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {

                        // A null item is skipped and the build goes on with the next one.
                        if (item == null) continue;
                       

                        if (item is ConnectorModel connectorRow)
                        {
                            Definitions.Add(new Definition(ViewType.Connector, connectorRow));
                        }
                        
                        // Added for any non-null item, including ones that are not ConnectorModel;
                        // a titled section with two connectors yields Header, Connector, Divider,
                        // Connector, Divider.
                        Definitions.Add(new Definition(ViewType.Divider, null));
                    }
                }

            }

            NotifyDataSetChanged();
        }
    }
}
