/*
 * Rebuilds the flat list of row definitions for a history list from grouped sections: each titled
 * section yields a header, each history entry a row, and dividers go between entries. The
 * inherited Definitions list is cleared and refilled on every rebuild, and NotifyDataSetChanged
 * then tells the bound list to redraw.
 */
using System.Linq;

using MvvmCross.Platforms.Android.Binding.BindingContext;

using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class HistoryAdapter : DefinitionBaseAdapter
    {
        public HistoryAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (Sections == null)
            {
                // Still notified after Clear, so a list that showed rows before now shows none.
                NotifyDataSetChanged();
                return;
            }

            foreach (var section in Sections)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Definitions.Add(new Definition(ViewType.HistoryHeader, section));
                }

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {
                        if (item == null)
                        {
                            // A null item is skipped and the rebuild goes on with the next one.
                            continue;
                        }
                        if (item is HistoryModel historyModelItem)
                        {
                            Definitions.Add(new Definition(ViewType.HistoryItem, historyModelItem));
                        }
                        // Compared with the section's last element, so for entries A, B, C the
                        // result is A, divider, B, divider, C, with no trailing divider.
                        if (item != section.Items.Last())
                        {
                            Definitions.Add(new Definition(ViewType.Divider, null));
                        }
                    }
                }
            }

            NotifyDataSetChanged();
        }
    }
}
