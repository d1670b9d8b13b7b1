/*
 * Turns reservation detail sections into row definitions by the runtime type of each item:
 * key-value, value, primary button and divider rows, each group preceded by a header row when its
 * section has a title. Definitions is emptied before each rebuild and the list is told to redraw
 * at the end, also when Sections is null, so a null source shows an empty list.
 */
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ReservationDetailAdapter : DefinitionBaseAdapter
    {
        public ReservationDetailAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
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
                    // The header row carries the whole section object as its data.
                    Definitions.Add(new Definition(ViewType.Header, section));
                }

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {

                        // As in the other adapters, a null item is skipped and the build goes on.
                        if (item == null) continue;

                        // Because of the else-if chain, the first matching type test decides the
                        // row; an item of none of these four types adds no row.
                        if (item is KeyValueRowModel keyValueRow)
                        {
                            Definitions.Add(new Definition(ViewType.KeyValue, keyValueRow));
                        }

                        else if (item is ValueRowModel valueRow)
                        {
                            Definitions.Add(new Definition(ViewType.ValueRow, valueRow));

                        }

                        else if (item is ButtonActionRowModel buttonActionRow)
                        {
                            Definitions.Add(new Definition(ViewType.ButtonPrimary, buttonActionRow));
                        }

                        else if (item is DeviderRowModel deviderRow)
                        {
                            // Divider rows carry no data, only their view type.
                            Definitions.Add(new Definition(ViewType.Divider, null));
                        }
                        
                    }
                }

            }

            NotifyDataSetChanged();
        }
    }
}
