using System.Collections;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx
{
    /// <summary>
    /// Recycler adapter over a flat list of definitions: each entry is one row, its view type picks
    /// the holder and its data becomes the row's DataContext.
    /// </summary>
    public abstract class DefinitionMvxRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public List<AdapterDefinitionHolder> Definitions { get; protected set; } = new List<AdapterDefinitionHolder>();

        protected DefinitionMvxRecyclerViewAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Setting the source rebuilds Definitions straight away.
        /// </summary>
        public override IEnumerable ItemsSource
        {
            get => base.ItemsSource;
            set
            {
                base.ItemsSource = value;
                InitializeDefinitions();
            }
        }

        /// <summary>
        /// Implementations fill Definitions from ItemsSource and call NotifyDataSetChanged.
        /// </summary>
        protected abstract void InitializeDefinitions();

        protected abstract DefinitionViewHolder GetViewHolderForType(int viewType, ViewGroup parent, MvxAndroidBindingContext androidBindingContext);

        public override int ItemCount => Definitions.Count;

        public override int GetItemViewType(int position)
        {
            return Definitions[position].ViewType;
        }

        public override object GetItem(int viewPosition)
        {
            return Definitions[viewPosition].Data;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A fresh binding context per holder, sharing the adapter's inflater.
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return GetViewHolderForType(viewType, parent, itemBindingContext);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (DefinitionViewHolder)holder;
            viewHolder.DataContext = Definitions[position].Data;
            viewHolder.Initialize();
        }
    }
}
