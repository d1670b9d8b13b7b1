using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;


namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    /// <summary>
    /// The view definition for a Show All row in the location detail page.
    /// </summary>
    public class LocationDetailShowAllDefinition : DefinitionViewHolder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationDetailShowAllDefinition"/> class.
        /// </summary>
        /// <param name="viewResourceId">Layout resource.</param>
        /// <param name="parent">The parent view group.</param>
        /// <param name="context">The android binding context.</param>
        public LocationDetailShowAllDefinition(int viewResourceId, ViewGroup parent, IMvxAndroidBindingContext context)
          : base(viewResourceId, parent, context)
        {
            // Unsubscribing before subscribing keeps a single handler attached, so one tap never
            // runs the command twice.
            this.ItemView.Click -= ItemView_Click;
            this.ItemView.Click += ItemView_Click;
            this.DelayBind(BindView);
        }

        /// <summary>
        /// A click on the whole row runs the model's command; a null or non-ShowAllRowModel data
        /// context is ignored.
        /// </summary>
        private void ItemView_Click(object sender, EventArgs e)
        {
            var model = this.DataContext as ShowAllRowModel;
            model?.ClickCommand.Execute();
        }

        /// <summary>
        /// Only the label is bound here; the click is wired by hand in the constructor instead of
        /// through a binding.
        /// </summary>
        private void BindView()
        {
            var set = this.CreateBindingSet<DefinitionViewHolder, ShowAllRowModel>();
            set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvLabel)).For(x => x.Text).To(vm => vm.Label);
            set.Apply();
        }
    }
}
