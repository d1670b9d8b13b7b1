/*
 * Base list adapter that shows a flat list of Definition entries, each pairing a row type with its
 * data. Assigning Sections calls the subclass's InitializeDefinitions, which rebuilds that list.
 * ItemCount, GetItemViewType and OnBindViewHolder all index the same list by position.
 * OnCreateViewHolder turns the type number back into a layout and holder class. Binding sets the
 * holder's DataContext to the entry's Data and then calls Initialize.
 */
using System;
using Android.Views;
using Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Collections.Generic;
using System.Linq;
using Android.Icu.Text;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Models.List;
using MvvmCross.DroidX.RecyclerView;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public abstract class DefinitionBaseAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// Backing field, assigned only through the Sections setter so that every change triggers a
        /// rebuild.
        /// </summary>
        private IEnumerable<Section> _sections;

        #region ViewTypeSource

        /// <summary>
        /// The integer value of each member is what GetItemViewType returns and OnCreateViewHolder
        /// casts back, for example Header 0, Divider 1, Connector 2. Both sides use the same cast,
        /// so they stay consistent.
        /// </summary>
        public enum ViewType
        {
            Header,
            Divider,
            Connector,
            KeyValue,
            ValueRow,
            HistoryHeader,
            SaldoHistoryItem,
            SettingsHeader,
            SettingsCheckbox,
            IncomingChat,
            OutgoingChat,
            ChatDate,
            ButtonPrimary,
            ChatItem,
            LastMessageHeader,
            LastMessage,
            Space
        }

        /// <summary>
        /// One displayed row. Type picks the layout and holder class, and Data becomes the holder's
        /// DataContext. Data may be null, as for dividers.
        /// </summary>
        public class Definition
        {
            public Definition(ViewType type, object data = null)
            {
                Type = type;
                Data = data;
            }
            
            
            public ViewType Type { get; }
            public object Data { get; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Runs synchronously on every Sections assignment. Implementations must refill Definitions
        /// and call NotifyDataSetChanged.
        /// </summary>
        protected abstract void InitializeDefinitions();        
        protected List<Definition> Definitions { get; set; }
        
        /// <summary>
        /// Any assignment, even the same instance or null, rebuilds the rows.
        /// </summary>
        public IEnumerable<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                InitializeDefinitions();
            }
        }
        
        /// <summary>
        /// Counts built rows, not sections or items, because headers and dividers are rows too.
        /// </summary>
        public override int ItemCount => Definitions.Count;

        #endregion

        #region ctor

        protected DefinitionBaseAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
            // Created here so ItemCount is 0, rather than throwing, before Sections is first set.
            Definitions = new List<Definition>();
        }

        #endregion

        #region Overrides

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast holds because every holder comes from GetViewHolderForType, which returns
            // ViewHolder.
            var viewHolder = (ViewHolder) holder;
            // DataContext is set before Initialize so that overrides and delayed bindings see the
            // row's data. Resetting it on recycle rebinds the holder to the new position.
            viewHolder.DataContext = Definitions[position].Data;
            viewHolder.Initialize();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is the integer produced by GetItemViewType for this row.
            return GetViewHolderForType((ViewType)viewType, parent);
        }

        public override int GetItemViewType(int position)
        {
            return (int) Definitions[position].Type;
        }

        #endregion

        #region ViewHolder

        /// <summary>
        /// Common base for every row holder, so OnBindViewHolder can set DataContext and call
        /// Initialize without knowing the concrete type.
        /// </summary>
        public class ViewHolder : MvxRecyclerViewHolder
        {
            public ViewHolder(View itemView, IMvxAndroidBindingContext context)
                : base(itemView, context)
            {
            }

            /// <summary>
            /// Virtual method so you can override it with an inital binding if needed
            /// usefull if childadapter can not do a setup of the binding from the style
            /// Initialization from resources.
            /// </summary>
            public virtual void Initialize()
            {
            }
        }

        private ViewHolder GetViewHolderForType(ViewType viewType, ViewGroup parent)
        {
            // Each holder gets its own binding context, built from the parent's Context and the
            // adapter's inflater holder.
            var context = new MvxAndroidBindingContext(parent.Context,
                this.BindingContext.LayoutInflaterHolder);

            // Used only for the exception message, where it is still 0.
            int resource = 0;

            // Header, HistoryHeader and SettingsHeader share HeaderDefinition but inflate
            // different layouts.
            switch (viewType)
            {
                case ViewType.Header:
                    resource = Resource.Layout.definition_header;
                    return new HeaderDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.Divider:
                    resource = Resource.Layout.definition_linebreak;
                    return new LineBreakDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.KeyValue:
                    resource = Resource.Layout.definition_keyvalue;
                    return new KeyValueDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.Connector:
                    resource = Resource.Layout.definition_connector;
                    return new ConnectorDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.HistoryHeader:
                    resource = Resource.Layout.definition_historyheader;
                    return new HeaderDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.SaldoHistoryItem:
                    resource = Resource.Layout.definition_saldohistoryitem;
                    return new SaldoHistoryDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.SettingsHeader:
                    resource = Resource.Layout.definition_settingsheader;
                    return new HeaderDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.ChatItem:
                    resource = Resource.Layout.definition_chatitem;
                    return new ChatDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.IncomingChat:
                    resource = Resource.Layout.definition_chat_incoming;
                    return new ChatIncomingDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.OutgoingChat:
                    resource = Resource.Layout.definition_chat_outgoing;
                    return new ChatOutgoingDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.ButtonPrimary:
                    resource = Resource.Layout.definition_buttonprimary;
                    return new ButtonPrimaryDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.ChatDate:
                    resource = Resource.Layout.definition_chatdate;
                    return new ChatDateDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.LastMessageHeader:
                    resource = Resource.Layout.definition_lastmessageheader;
                    return new LastMessageHeaderDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.LastMessage:
                    resource = Resource.Layout.definition_lastmessage;
                    return new LastMessageDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.Space:
                    resource = Resource.Layout.definition_space;
                    return new SpaceDefinition(context.BindingInflate(resource, parent, false), context);
                case ViewType.ValueRow:
                    resource = Resource.Layout.definition_valuerow;
                    return new ValueRowDefinition(context.BindingInflate(resource, parent, false), context);
                // A type with no case here throws when its row is first created. SettingsCheckbox
                // is such a type.
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewType), viewType,
                        $"ViewHolder creation failed resource: {resource} viewType: {viewType}");
            }
        }

        #endregion
    }
}
