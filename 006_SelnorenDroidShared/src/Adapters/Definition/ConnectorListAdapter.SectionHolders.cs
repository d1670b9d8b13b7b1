/*
 * Supplies the section holders for the connector list adapter: IsForViewType claims every view
 * type except Definition, and CreateViewTypeHolder builds a ConnectorListSectionOrderHolder only
 * for the Order type.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Contracts.Localization;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.Definition.StartStop.Connector;
using Selnoren.Droid.Shared.Views.Fragments.Main.Order;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;

namespace Selnoren.Droid.Shared.Adapters.Definition
{
    public class ConnectorListAdapter : DefinitionBaseAdapter
    {
        public ConnectorListAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        { }

        /// <summary>
        /// The negation means any new section type passes this check without changes here; only
        /// Definition is left to the base adapter.
        /// </summary>
        protected override bool IsForViewType(int viewType)
        {
            //If you extend this base adapter to support more sections you need to customize IsForViewType and CreateViewTypeHolder
            return !(viewType == (int)SectionType.Definition);
        }


        protected override AbstractDefinitionSectionHolder CreateViewTypeHolder(int viewType, ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            if (viewType == (int)SectionType.Order)
            {
                return new ConnectorListSectionOrderHolder(bindingContext);
            }
            // A type that passed IsForViewType but is not Order, such as Header, ends here with
            // null.
            return null;
        }

    }
}
