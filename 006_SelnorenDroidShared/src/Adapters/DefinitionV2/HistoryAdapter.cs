/*
 * Builds the history list from sections of history items and can append later pages to the same
 * list. InitializeDefinitions clears and rebuilds from ItemsSource, and AddMoreItems appends
 * sections without clearing. Both go through AddDefinitions, which keeps a single loading row at
 * the end while the view model says more can load.
 */
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.ViewModels.Main.History;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class HistoryAdapter : DefinitionBaseAdapter
    {
        private readonly HistoryViewModel _historyViewModel;
        private readonly RecyclerView _recyclerView;

        public HistoryAdapter(IMvxAndroidBindingContext bindingContext, HistoryViewModel historyViewModel, RecyclerView recyclerView) : base(bindingContext)
        {
            _historyViewModel = historyViewModel;
            _recyclerView = recyclerView;
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }

            AddDefinitions(ItemsSource);
        }

        public void AddMoreItems(List<Section> sections)
        {
            AddDefinitions(sections);
        }

        private void AddDefinitions(IEnumerable sections)
        {
            // Removing any earlier loader first keeps the loader as the final row after newly
            // appended sections.
            Definitions.RemoveAll(x => x.ViewType == (int)ViewType.MoreLoader);

            // The typed foreach casts each element, so an element that is not a Section throws
            // InvalidCastException.
            foreach (Section section in sections)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Definitions.Add(new AdapterDefinitionHolder((int)ViewType.HistoryHeader, section));
                }

                if (section.Items == null)
                    continue;

                foreach (var item in section.Items)
                {
                    if (item == null)
                        continue;

                    switch (item)
                    {
                        case HistoryModel _:
                            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.HistoryItem,
                                item));
                            break;
                    }

                    // A divider goes between items but not after the last one: items [a, b, c]
                    // give a, divider, b, divider, c.
                    if (item != section.Items.Last())
                        Definitions.Add(new AdapterDefinitionHolder((int)ViewType.Divider, null));
                }
            }

            if (_historyViewModel.CanLoadMore)
            {
                Definitions.Add(new AdapterDefinitionHolder((int)ViewType.MoreLoader, null));
            }

            // Clearing the pool means no previously recycled holder is reused for the rebuilt
            // rows.
            _recyclerView.GetRecycledViewPool().Clear();
            NotifyDataSetChanged();
        }

        public void RemoveMoreItemsLoader()
        {
            // Removes whatever the last row is and throws on an empty list, so it must only be
            // called while the loader row is last.
            Definitions.RemoveAt(Definitions.Count - 1);
            NotifyDataSetChanged();
        }
    }
}
