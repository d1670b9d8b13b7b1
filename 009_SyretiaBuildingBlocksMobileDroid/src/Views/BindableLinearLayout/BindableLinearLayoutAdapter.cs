/*
 * Adapter whose rows come from a list of definition holders that a subclass rebuilds whenever the
 * items source is replaced or its collection changes. Count, positions and raw items all come from
 * that list, not from the source. For each row, GetView has the subclass create an item view, tags
 * the view's content with it and sets its data context. Data-set notifications go to the base
 * first and are then raised as DataSetChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Content;
using Android.Runtime;
using Android.Views;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Models;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BindableLinearLayout
{
    public abstract class BindableLinearLayoutAdapter : MvxAdapter, IMvxAdapterWithChangedEvent
    {

        public List<AdapterDefinitionHolder> Definitions { get; protected set; } = new List<AdapterDefinitionHolder>();

        private IEnumerable _itemsSource;
        public override IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                // Definitions are rebuilt before the base setter runs, so any refresh it triggers
                // already sees the new Count and rows.
                _itemsSource = value;
                InitializeDefinitions();
                base.ItemsSource = value;
            }
        }

        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rebuilt before the base handler for the same reason as in the ItemsSource setter.
            InitializeDefinitions();
            base.OnItemsSourceCollectionChanged(sender, e);
        }

        protected abstract void InitializeDefinitions();

        protected BindableLinearLayoutAdapter(Context context, IMvxAndroidBindingContext androidBindingContext) : base(context, androidBindingContext)
        {
        }

        protected BindableLinearLayoutAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The row count can differ from the source count; for example, three source items may
        /// yield five definitions.
        /// </summary>
        public override int Count => Definitions.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (ItemsSource == null)
            {
                MvxBindingLog.Error("GetView called when ItemsSource is null");
                // Returns no view when there is no source, even though Count still reflects the
                // current Definitions.
                return null;
            }

            var definition = Definitions[position];
            var bindableView = CreateBindableView(definition, parent);
            // Lets later code find the item view from its content; the tag is null if the item
            // view isn't a Java object.
            bindableView.Content.Tag = bindableView as Java.Lang.Object;

            ((IMvxDataConsumer)bindableView).DataContext = definition.Data;

            return bindableView.Content;
        }

        protected abstract IMvxListItemView CreateBindableView(AdapterDefinitionHolder definitionHolder, ViewGroup parent);

        public override int GetPosition(object item)
        {
            // The search runs over the definition holders, so the item passed in should be a
            // holder rather than a raw source item.
            return Definitions.GetPosition(item);
        }

        public override object GetRawItem(int position)
        {
            return Definitions[position];
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;

        public override void NotifyDataSetChanged()
        {
            // A parameterless refresh is reported as a Reset, so DataSetChanged listeners always
            // get event arguments.
            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            NotifyDataSetChanged(e);
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            DataSetChanged?.Invoke(this, e);
        }
    }
}
