/*
 * Binds an invoice list row: its number, date, status label and status text, with the status text
 * colored from the model's StateColor. The bindings are built once a data context arrives. A tap
 * anywhere on the row runs the model's ClickCommand with the row model as the parameter.
 */
using System;
using Android.Views;
using Android.Widget;

using Selnoren.Core.Models.List.Rows;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class InvoiceRowDefinition : DefinitionViewHolder
    {
        public InvoiceRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {
            var tvStatus = ItemView.FindViewById<TextView>(Resource.Id.tvStatus);
            // Detaching before attaching keeps this handler subscribed at most once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionViewHolder, InvoiceRowModel>();
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvInvoiceNumber)).For(x => x.Text).To(vm => vm.InvoiceNumber);
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvDate)).For(x => x.Text).To(vm => vm.Date);
                set.Bind(ItemView.FindViewById<TextView>(Resource.Id.tvStatusLabel)).For(x => x.Text).To(vm => vm.StatusLabel);
				set.Bind(tvStatus).For(x => x.Text).To(vm => vm.Status);

				// MvxNativeColorValueConverter turns the model's cross-platform color into an
				// Android color for the status text.
				set.Bind(tvStatus).For(x => x.BindTextColor()).To(vm => vm.StateColor).WithConversion(new MvxNativeColorValueConverter());
                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // A null ClickCommand makes the comparison null rather than true, so the tap is
            // ignored. The tap is also ignored when CanExecute returns false or the DataContext is
            // not an InvoiceRowModel.
            if (DataContext is InvoiceRowModel g && g.ClickCommand?.CanExecute(g) == true)
                g.ClickCommand.Execute(g);
        }
    }


}
