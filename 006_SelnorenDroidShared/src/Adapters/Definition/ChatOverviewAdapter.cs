/*
 * Builds row definitions for a chat overview list from Sections: a header row for each titled
 * section, then a chat row per non-null item, with a divider row between items of the same
 * section. Definitions is cleared first, and the list is redrawn when the build ends, also when
 * Sections is null.
 */
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ChatOverviewAdapter : DefinitionBaseAdapter
    {
        public ChatOverviewAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (Sections == null)
            {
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
                        // A null item is skipped and the build carries on.
                        if (item == null) continue;

                        Definitions.Add(new Definition(ViewType.ChatItem, item));

                        // The item is compared with the section's last item so no divider follows
                        // it; with items A, B, C the rows are A, divider, B, divider, C.
                        if(item != section.Items.Last())
                            Definitions.Add(new Definition(ViewType.Divider, null));
                    }
                }
            }
            NotifyDataSetChanged();
        }
    }
}
