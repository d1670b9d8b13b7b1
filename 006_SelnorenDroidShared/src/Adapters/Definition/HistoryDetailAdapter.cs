/*
 * Turns the sections of a detail screen into one flat list of typed row definitions that the base
 * adapter renders. A titled section contributes a header, then each item is matched by its model
 * type to a view type: key/value rows, dividers, last-message header and body, and primary
 * buttons. Items of any other type add nothing. The list is cleared first and the view is notified
 * once at the end.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;

using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class HistoryDetailAdapter : DefinitionBaseAdapter
    {
        public HistoryDetailAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            // With no sections the list stays empty, but the view is still told to redraw.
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
                        if (item == null)
                        {
                            // Null items are skipped without adding a row.
                            continue;
                        }

                        if (item is KeyValueRowModel keyValueRowModel)
                        {
                            Definitions.Add(new Definition(ViewType.KeyValue, keyValueRowModel));
                        }
                        else if (item is DeviderRowModel)
                        {
                            // The divider row needs no data, so its payload is null.
                            Definitions.Add(new Definition(ViewType.Divider, null));
                        }
                        else if (item is ChatLastMessageHeaderRow lastMessageHeader)
                        {
                            Definitions.Add(new Definition(ViewType.LastMessageHeader, lastMessageHeader));
                        }
                        else if (item is LastMessageModel lastMessage)
                        {
                            Definitions.Add(new Definition(ViewType.LastMessage, lastMessage));
                        }
                        else if (item is ButtonActionRowModel buttonActionRow)
                        {
                            Definitions.Add(new Definition(ViewType.ButtonPrimary, buttonActionRow));
                        }
                    }
                }
            }

            NotifyDataSetChanged();
        }
    }
}
