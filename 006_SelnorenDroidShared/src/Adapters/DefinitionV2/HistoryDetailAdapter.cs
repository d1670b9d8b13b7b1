/*
 * Flattens a list of sections into one list of view definitions for a RecyclerView adapter, so
 * history detail rows of several kinds can share a single list. InitializeDefinitions rebuilds
 * Definitions from ItemsSource on each call, adding one definition per recognised row, and then
 * tells the view to rebind. Section titles are not shown here; only the rows inside each section
 * become list entries.
 */
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;
using Syretia.BuildingBlocks.Mobile.Droid.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.Models;
using MvvmCross;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using static System.Net.Mime.MediaTypeNames;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Enums;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class HistoryDetailAdapter : DefinitionBaseAdapter
    {
        public HistoryDetailAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Every item of ItemsSource must be a Section, because the foreach casts each item to that
        /// type.
        /// </summary>
        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            // With no source, the cleared list is still announced, so any rows shown before
            // disappear from the screen.
            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }
            foreach (Section model in ItemsSource)
            {
                if (model.Items is not null)
                {
                    foreach (var row in model.Items)
                    {
                        if (row != null)
                        {
                            // The first case whose type matches wins, so a row derived from a type
                            // listed in two cases takes the earlier view type. Rows that match no
                            // case, and null rows, add nothing and raise no error.
                            switch (row)
                            {
                                case KeyValueRowModel data:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.KeyValue, data));
                                    break;
                                case ValueRowModel value:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Value, value));
                                    break;
                                case DeviderRowModel myItem:
                                    // A divider carries no data, so its holder gets null instead
                                    // of the row model.
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Divider, null));
                                    break;
                                case ChatLastMessageHeaderRow chat:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LastMessageHeader, chat));
                                    break;
                                case LastMessageModel message:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LastMessage, message));
                                    break;
                                case ButtonActionRowModel abm:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Button, abm));
                                    break;
                                case ClickableRowModel cm:
                                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.ClickableRow, cm));
                                    break;
                            }
                        }
                    }
                }
            }
            // Rebinds the whole list at once. For example, three sections of two recognised rows
            // each give six definitions.
            NotifyDataSetChanged();
        }
    }
}
