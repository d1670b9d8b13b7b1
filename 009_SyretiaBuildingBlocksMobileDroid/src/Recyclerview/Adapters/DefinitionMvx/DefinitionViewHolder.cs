using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx
{
    /// <summary>
    /// Row holder of a DefinitionMvxRecyclerViewAdapter: inflates its layout with bindings, and
    /// gets Initialize after every DataContext change.
    /// </summary>
    public class DefinitionViewHolder : MvxRecyclerViewHolder
    {
        public DefinitionViewHolder(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
            : base(context.BindingInflate(resourceId, parent, false), context)
        {
        }

        /// <summary>
        /// Runs after the DataContext is set, so overrides see the current row's data, also when a
        /// holder is recycled.
        /// </summary>
        public virtual void Initialize()
        {
        }
    }
}
