/*
 * Shows a refund screen for RefundSaldoViewModel, with one message label and one button. The
 * attribute presents it in MainViewModel's host and adds it to the back stack. OnResume turns on
 * the toolbar's up arrow. After the layout is inflated, OnViewCreated binds the label text, the
 * button text and the button click to the view model.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Droid.Shared.Views;
using Selnoren.Droid.Shared.Views.Fragments;
using Selnoren.Droid.Shared.Views.Fragments.Main;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Saldo
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class RefundSaldoFragment : BaseFragment<RefundSaldoViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_refundsaldo;

        public override void OnResume()
        {
            base.OnResume();

            // The null-conditional call skips the up arrow when no toolbar is available.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var lblMessage = view.FindViewById<TextView>(Resource.Id.lbl_message);
            var btnRefund = view.FindViewById<Button>(Resource.Id.btn_refund);

            var set = this.CreateBindingSet<RefundSaldoFragment, RefundSaldoViewModel>();
            set.Bind(lblMessage).For(x => x.Text).To(vm => vm.MessageLabel).OneWay();
            set.Bind(btnRefund).For(x => x.Text).To(vm => vm.RefundButtonLabel).OneWay();
            set.Bind(btnRefund).For(x => x.BindClick()).To(vm => vm.RefundCommand).OneWay();
            // None of the three bindings are active until Apply runs.
            set.Apply();
        }
    }
}
