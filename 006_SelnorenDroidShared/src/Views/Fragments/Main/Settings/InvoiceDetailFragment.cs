/*
 * Shows one invoice's details by binding its layout to InvoiceDetailViewModel with MvvmCross data
 * binding. The fragment is presented inside the MainViewModel host and added to the back stack. On
 * resume it turns on the toolbar's up arrow. Once the view exists, it gathers every text,
 * visibility, color and click binding into one set and applies them together.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class InvoiceDetailFragment : BaseFragment<InvoiceDetailViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_invoicedetail;


        public override void OnResume()
        {
            base.OnResume();
            // ActivityToolbar may be null, so the null-conditional call skips it then. This runs
            // on every resume, so the up arrow is restored whenever this fragment comes back to
            // the front.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Bindings added to this set take effect only when Apply is called at the end of the
            // method.
            var set = CreateBindingSet();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvHelpLabel)).For(x => x.Text).To(vm => vm.NeedHelpLabel);
            // The help label and the help button below both bind to StartChatVisible, so they
            // appear and disappear together.
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvHelpLabel)).For(x => x.BindVisible()).To(vm => vm.StartChatVisible);


            var buttonHelp = view.FindViewById<TextView>(Resource.Id.tvHelp);
            set.Bind(buttonHelp).For(x => x.Text).To(vm => vm.StartChatLabel);
            set.Bind(buttonHelp).For(x => x.BindClick()).To(vm => vm.StartChatCommand);
            set.Bind(buttonHelp).For(x => x.BindVisible()).To(vm => vm.StartChatVisible);

            set.Bind(view.FindViewById<TextView>(Resource.Id.tvInvoiceNumber)).For(x => x.Text).To(vm => vm.InvoiceNumber);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvDate)).For(x => x.Text).To(vm => vm.Date);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvStatusLabel)).For(x => x.Text).To(vm => vm.StatusLabel);
            var tvStatus = view.FindViewById<TextView>(Resource.Id.tvStatus);
            set.Bind(tvStatus).For(x => x.Text).To(vm => vm.Status);
            // The status and the outstanding amount share one TextColor value, which the converter
            // turns into a native Android color.
            set.Bind(tvStatus).For(x => x.BindTextColor()).To(vm => vm.TextColor).WithConversion<MvxNativeColorValueConverter>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCostsLabel)).For(x => x.Text).To(vm => vm.InvoiceCostLabel);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCosts)).For(x => x.Text).To(vm => vm.InvoiceCost);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvOutstandingAmountLabel)).For(x => x.Text).To(vm => vm.OutstandingAmountLabel);

            var tvOutstandingAmount = view.FindViewById<TextView>(Resource.Id.tvOutstandingAmount);
            set.Bind(tvOutstandingAmount).For(x => x.Text).To(vm => vm.OutstandingAmount);
            set.Bind(tvOutstandingAmount).For(x => x.BindTextColor()).To(vm => vm.TextColor).WithConversion<MvxNativeColorValueConverter>();

            // Only the click is bound for the PDF icon, and its visibility is not tied to the view
            // model.
            set.Bind(view.FindViewById(Resource.Id.ivPdf)).For(x => x.BindClick()).To(vm => vm.PdfCommand);


            var message = view.FindViewById<TextView>(Resource.Id.tvMessage);
            set.Bind(message).For(x => x.Text).To(vm => vm.AutoCollectMessageLabel);
            set.Bind(message).For(x => x.BindVisible()).To(vm => vm.ShowAutoCollectMessage);


            var buttonPay = view.FindViewById<TextView>(Resource.Id.btnPay);
            set.Bind(buttonPay).For(x => x.Text).To(vm => vm.PayLabel);
            set.Bind(buttonPay).For(x => x.BindClick()).To(vm => vm.PayCommand);
            set.Bind(buttonPay).For(x => x.BindVisible()).To(vm => vm.PayVisible);



            // Without this call none of the bindings declared above would be applied.
            set.Apply();
        }
    }
}
