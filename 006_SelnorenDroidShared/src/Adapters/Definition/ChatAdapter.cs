/*
 * Flattens chat sections into row definitions for a chat screen: a date row for each titled
 * section, then one incoming or outgoing message row per item, chosen by the message's OwnMessage
 * flag. InitializeDefinitions rebuilds Definitions from Sections and then tells the list to
 * redraw.
 */
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ChatAdapter : DefinitionBaseAdapter
    {
        public ChatAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Rebuilds from scratch each time, so rows from an earlier Sections value never linger,
        /// and a null Sections leaves an empty list.
        /// </summary>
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
                    Definitions.Add(new Definition(ViewType.ChatDate, section));

                if (section.Items != null)
                {
                    foreach (var item in section.Items)
                    {
                        // A null item is skipped; the rest of the section and later sections are
                        // still added.
                        if (item == null) continue;

                        // Every non-null item is cast to ApiMessageObjectModel; a true OwnMessage
                        // gives an outgoing row.
                        if (((ApiMessageObjectModel)item).OwnMessage)
                            Definitions.Add(new Definition(ViewType.OutgoingChat, item));
                        else
                            Definitions.Add(new Definition(ViewType.IncomingChat, item));
                    }
                }
            }
            NotifyDataSetChanged();
        }
    }
}
