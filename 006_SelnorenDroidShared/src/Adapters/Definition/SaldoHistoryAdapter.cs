/*
 * Builds row definitions for a balance history list from Sections: a history header for each
 * titled section, then one history row per PrepaidModel item and a divider after every item except
 * the section's last. Definitions is rebuilt from empty and the list is redrawn afterwards, also
 * when Sections is null.
 */
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class SaldoHistoryAdapter : DefinitionBaseAdapter
    {
        public SaldoHistoryAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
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
                    Definitions.Add(new Definition(ViewType.HistoryHeader, section));

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {
                        // A null item is skipped and adds no row.
                        if (item == null) continue;

                        if (item is PrepaidModel history)
                            Definitions.Add(new Definition(ViewType.SaldoHistoryItem, history));

                        // This check does not depend on the type test above, so an item that is
                        // not a PrepaidModel adds a divider but no row.
                        if (item != section.Items.Last()) Definitions.Add(new Definition(ViewType.Divider, null));

                    }
                }
            }
            NotifyDataSetChanged();
        }
    }
}
