/*
 * Fills a horizontal pager of location detail tabs, one page per position, all bound to the same
 * map view model. ItemCount comes from TotalItems, which the caller must set. Each position is its
 * own view type, so each page gets its own holder class, created once per type. Each holder sets
 * up an inner list in its constructor and defers its bindings until OnBindViewHolder gives it the
 * shared view model as data context.
 */
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using Selnoren.Droid.Shared.Adapters.Recycler;
using Selnoren.Droid.Shared.Views.Decorations;

using Java.Lang;

using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;


using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Selnoren.Droid.Shared.Adapters
{
    public class LocationDetailPagerAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// Shared by every page, since the pages differ only in which view model property their
        /// inner list binds to.
        /// </summary>
        private readonly LocationMapViewModel _mapViewModel;

        #region Constructors
        public LocationDetailPagerAdapter(IMvxAndroidBindingContext bindingContext, LocationMapViewModel mapViewModel) : base(bindingContext)
        {
            this._mapViewModel = mapViewModel;
        }
        #endregion

        #region Properties
        public int TotalItems { get; set; }
        /// <summary>
        /// Only positions 0, 1 and 2 map to a holder in OnCreateViewHolder, so a count above 3
        /// would reach the null default branch.
        /// </summary>
        public override int ItemCount => this.TotalItems;
        #endregion

        #region Overrides
        /// <summary>
        /// The position is ignored because every page gets the same view model. Setting DataContext
        /// here is what triggers the DelayBind actions registered in the holder constructors.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var security = (MvxRecyclerViewHolder)holder;
            security.DataContext = _mapViewModel;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A fresh binding context per page, using the parent's context and this adapter's
            // inflater, so each page's bindings stay separate.
            var ctx = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            switch (viewType)
            {
                // All three pages inflate the same tab layout. They differ only in how their
                // constructor configures the inner recycler found inside it.
                case 0: return new InformationViewHolder(ctx.BindingInflate(Resource.Layout.view_mapdetail_tab, parent, false), ctx);
                case 1: return new FacilitiesViewHolder(ctx.BindingInflate(Resource.Layout.view_mapdetail_tab, parent, false), ctx);
                case 2: return new ServicesViewHolder(ctx.BindingInflate(Resource.Layout.view_mapdetail_tab, parent, false), ctx);
                default: return null;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Returning the position makes the view type equal the page index. For example, page 2
            // gets view type 2 and so a ServicesViewHolder.
            return position;
        }
        #endregion

        private class InformationViewHolder : MvxRecyclerViewHolder
        {
            #region Constructor
            public InformationViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var mvxRecycler = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
                mvxRecycler.SetLayoutManager(new LinearLayoutManager(itemView.Context, LinearLayoutManager.Vertical, false));

                var adapter = new LocationDetailDefinitionAdapter(context);
                mvxRecycler.Adapter = adapter;

                // Deferred so the binding set is built once a data context exists, rather than
                // against a null source in the constructor.
                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<MvxRecyclerViewHolder, LocationMapViewModel>();
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.InformationSections);
                    set.Apply();
                });
            }
            #endregion
        }

        private class FacilitiesViewHolder : MvxRecyclerViewHolder
        {
            #region Constructor
            public FacilitiesViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var mvxRecycler = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
                mvxRecycler.SetLayoutManager(new LinearLayoutManager(itemView.Context, LinearLayoutManager.Vertical, false));

                var adapter = new LocationDetailDefinitionAdapter(context);
                mvxRecycler.Adapter = adapter;

                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<MvxRecyclerViewHolder, LocationMapViewModel>();
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.ServicesSections);
                    set.Apply();
                });
            }
            #endregion
        }

        private class ServicesViewHolder : MvxRecyclerViewHolder
        {
            #region Constructor
            public ServicesViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var mvxRecycler = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
                // The two-column grid here matches the first argument of the spacing decoration
                // below.
                mvxRecycler.SetLayoutManager(new GridLayoutManager(itemView.Context, 2));

                // Uses the holder's own binding context, cast back from the base class property,
                // instead of the constructor parameter.
                var adapter = new LocationServicesRecyclerAdapter((IMvxAndroidBindingContext)this.BindingContext);
                mvxRecycler.Adapter = adapter;

                // Replaces only the top padding with 20 dp, converted to pixels, and keeps the
                // current left, right and bottom padding.
                mvxRecycler.SetPadding(mvxRecycler.PaddingLeft, (int)itemView.Context.ConvertToPx(20f), mvxRecycler.PaddingRight, mvxRecycler.PaddingBottom);
                mvxRecycler.AddItemDecoration(new GridSpacingItemDecoration(2, 25, false));

                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<MvxRecyclerViewHolder, LocationMapViewModel>();
                    // A tap on a grid item runs ConnectorListCommand on the view model, through
                    // the recycler's ItemClick.
                    set.Bind(mvxRecycler).For(x => x.ItemClick).To(vm => vm.ConnectorListCommand);
                    // OneWay keeps the adapter following ServiceModels without pushing changes
                    // back to the view model.
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.ServiceModels).OneWay();
                    set.Apply();
                });
            }
            #endregion
        }
    }
}
