/*
 * Serves a fixed three-page pager of map filters, with every page bound to one shared
 * LocationMapViewModel. Each position is also its view type, so page 0 builds the facilities
 * holder, page 1 the terrain holder and page 2 the surroundings holder. Each holder's constructor
 * sets up a nested flexbox recycler with its own MapFilterAdapter. It then defers its bindings
 * with DelayBind until OnBindViewHolder assigns the view model as DataContext. The reset buttons
 * pass their page's FilterTypeView, so one ResetCommand serves all three pages.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using Google.Android.Material.TextField;
using Selnoren.Core.Enums;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Droid.Shared.Adapters.Recycler;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.ItemDecorations;

namespace Selnoren.Droid.Shared.Adapters
{
    public class LocationFilterPagerAdapter : MvxRecyclerAdapter
    {
        /// <summary>
        /// One view model instance shared by every page; pages take their data from its properties
        /// rather than from per-position items.
        /// </summary>
        private readonly LocationMapViewModel _mapViewModel;

        public LocationFilterPagerAdapter(IMvxAndroidBindingContext bindingContext, LocationMapViewModel mapViewModel) : base(bindingContext)
        {
            _mapViewModel = mapViewModel;
        }

        /// <summary>
        /// Fixed page count; it has to match the cases in OnCreateViewHolder, because any position
        /// above 2 would reach the null return there.
        /// </summary>
        public override int ItemCount => 3;

        /// <summary>
        /// Each position gets the same DataContext, and setting it is what lets the holder's
        /// DelayBind block create its bindings against LocationMapViewModel.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((MvxRecyclerViewHolder)holder).DataContext = _mapViewModel;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each page gets its own binding context, built from the parent's Context and the
            // adapter's inflater holder; the holder receives that same context, so bindings from
            // the inflated layout and from the holder share it.
            var viewContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            // viewType equals position (see GetItemViewType), so the switch selects a page by its
            // index.
            switch (viewType)
            {
                case 0:
                    return new FacilitiesViewHolder(viewContext.BindingInflate(Resource.Layout.view_mapfilter_facilities, parent, false), viewContext);

                case 1:
                    return new TerrainViewHolder(viewContext.BindingInflate(Resource.Layout.view_mapfilter_terrain, parent, false), viewContext);

                case 2:
                    return new SurroundingsViewHolder(viewContext.BindingInflate(Resource.Layout.view_mapfilter_surroundings, parent, false), viewContext);
            }
            // Reached only for a view type outside 0 to 2, which the current ItemCount and
            // GetItemViewType never produce.
            return null;
        }

        public override int GetItemViewType(int position)
        {
            // Gives every page its own view type, so the RecyclerView never hands one page's
            // holder to another page with a different layout.
            return position;
        }

        private class FacilitiesViewHolder : MvxRecyclerViewHolder
        {
            public FacilitiesViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var FilterView = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxFilter);
                // The flexbox manager lays filter items out in rows from the start edge and wraps
                // them onto a new row when a row is full, instead of using a single scrolling
                // line.
                var layoutManaer = new FlexboxLayoutManager(itemView.Context);
                layoutManaer.FlexDirection = FlexDirection.Row;
                layoutManaer.JustifyContent = JustifyContent.FlexStart;
                FilterView.SetLayoutManager(layoutManaer);
                // Adds fixed spacing around each filter item; the same decoration values are used
                // on all three pages.
                FilterView.AddItemDecoration(new SpaceItemDecoration(0, 0, 10, 0));
                var adapter = new MapFilterAdapter(context);
                FilterView.Adapter = adapter;

                // Bindings are deferred because the DataContext is only assigned later, in
                // OnBindViewHolder; the binding set's source type must stay LocationMapViewModel
                // to match that assignment.
                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<FacilitiesViewHolder, LocationMapViewModel>();
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.FacilitiyFilterModels);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.FacilitiesLabel);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvReset)).For(x => x.Text).To(vm => vm.ResetLabel);
                    // The parameter tells the shared ResetCommand which filter group this page's
                    // reset is for.
                    set.Bind(itemView.FindViewById(Resource.Id.cntReset)).BindClick().To(vm => vm.ResetCommand).CommandParameter(FilterTypeView.Facilities);

                    // Shows the view model's selected-count text for facilities, so it follows
                    // whatever selection state the view model keeps.
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvSelectedCount)).For(x => x.Text).To(vm => vm.FacilitiyFilterSelectedLabel);

                    set.Apply();
                });
            }
        }

        /// <summary>
        /// Same list setup as the facilities page, with extra inputs for numeric limits and a
        /// maximum stay.
        /// </summary>
        private class TerrainViewHolder : MvxRecyclerViewHolder
        {
            public TerrainViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var FilterView = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxFilter);
                var layoutManaer = new FlexboxLayoutManager(itemView.Context);
                layoutManaer.FlexDirection = FlexDirection.Row;
                layoutManaer.JustifyContent = JustifyContent.FlexStart;
                FilterView.SetLayoutManager(layoutManaer);
                FilterView.AddItemDecoration(new SpaceItemDecoration(0, 0, 10, 0));
                var adapter = new MapFilterAdapter(context);
                FilterView.Adapter = adapter;

                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<TerrainViewHolder, LocationMapViewModel>();
                    // Terrain chips read from TerrainFilterModels, so this page's selections stay
                    // separate from the other two groups.
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.TerrainFilterModels);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.TerrainLabel);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvReset)).For(x => x.Text).To(vm => vm.ResetLabel);
                    set.Bind(itemView.FindViewById(Resource.Id.cntReset)).BindClick().To(vm => vm.ResetCommand).CommandParameter(FilterTypeView.Terrain);

                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvSelectedCount)).For(x => x.Text).To(vm => vm.TerrainFilterSelectedLabel);

                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvMaxPlaces)).For(x => x.Text).To(x => x.MaxNumberOfPlacesLabel);
                    set.Bind(itemView.FindViewById<TextInputEditText>(Resource.Id.tietMaxPlaces)).For(x => x.Text).To(x => x.MaxNumberPlaces);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvMaxLength)).For(x => x.Text).To(x => x.MaxCamperLengthLabel);
                    set.Bind(itemView.FindViewById<TextInputEditText>(Resource.Id.tietMaxLength)).For(x => x.Text).To(x => x.MaxCamperLength);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvMaxDuration)).For(x => x.Text).To(x => x.MaxLengthOfStayLabel);
                    // The duration field is a plain TextView rather than an input. A tap runs
                    // MaxDurationClickCommand, and the text shows MaxStay, so the value changes
                    // only through the view model.
                    var durrTxt = itemView.FindViewById<TextView>(Resource.Id.tvMaxDurationPicker);
                    set.Bind(durrTxt).For(x => x.Text).To(x => x.MaxStay);
                    set.Bind(durrTxt).BindClick().To(x => x.MaxDurationClickCommand);

                    set.Apply();
                });
            }
        }

        /// <summary>
        /// Mirrors the facilities page with the surroundings properties and no extra inputs.
        /// </summary>
        private class SurroundingsViewHolder : MvxRecyclerViewHolder
        {
            public SurroundingsViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
                var FilterView = itemView.FindViewById<MvxRecyclerView>(Resource.Id.mvxFilter);
                var layoutManaer = new FlexboxLayoutManager(itemView.Context);
                layoutManaer.FlexDirection = FlexDirection.Row;
                layoutManaer.JustifyContent = JustifyContent.FlexStart;
                FilterView.SetLayoutManager(layoutManaer);
                FilterView.AddItemDecoration(new SpaceItemDecoration(0, 0, 10, 0));
                var adapter = new MapFilterAdapter(context);
                FilterView.Adapter = adapter;

                this.DelayBind(() =>
                {
                    var set = this.CreateBindingSet<SurroundingsViewHolder, LocationMapViewModel>();
                    set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.SurroundingsFilterModels);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.SurroundingsLabel);
                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvReset)).For(x => x.Text).To(vm => vm.ResetLabel);
                    // Passes FilterTypeView.Surroundings, so a reset here applies only to the
                    // surroundings group.
                    set.Bind(itemView.FindViewById(Resource.Id.cntReset)).BindClick().To(vm => vm.ResetCommand).CommandParameter(FilterTypeView.Surroundings);

                    set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvSelectedCount)).For(x => x.Text).To(vm => vm.SurroundingsFilterSelectedLabel);

                    set.Apply();
                });
            }
        }
    }
}
