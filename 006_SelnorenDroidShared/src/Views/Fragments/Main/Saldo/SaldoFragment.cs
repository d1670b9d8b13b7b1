/*
 * Shows a balance screen as a bottom-navigation tab and connects its views to SaldoViewModel
 * through an MvvmCross binding set. OnViewCreated looks up each view in the fragment_saldo layout
 * and binds its text, clicks and visibility to view-model properties and commands. OnResume hides
 * the toolbar's up arrow each time the tab becomes visible.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Saldo;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Saldo
{
    /// <summary>
    /// Places this fragment as the TabSaldo tab, titled by tab_saldo, inside the cntContent
    /// container of the MainViewModel screen; AddToBackStack is false, so showing this tab adds no
    /// back-stack entry.
    /// </summary>
    [BottomNavigationPresentation(nameof(Resource.Id.TabSaldo), nameof(Resource.String.tab_saldo), typeof(MainViewModel), nameof(Resource.Id.cntContent), false, AddToBackStack = false)]
    public class SaldoFragment : BaseFragment<SaldoViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_saldo;
        public override void OnResume()
        {
            base.OnResume();

            // The null-conditional skips this when there is no toolbar; because it runs on every
            // resume, the up arrow is hidden again even if another screen turned it on.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Every id looked up here must exist in the fragment_saldo layout.
            var icon_saldo = view.FindViewById<ImageView>(Resource.Id.icon_saldo);
            var lbl_saldo = view.FindViewById<TextView>(Resource.Id.lbl_saldo);
            var lbl_topupamount = view.FindViewById<TextView>(Resource.Id.lbl_topupamount);
            var btn_activateprepaid = view.FindViewById<Button>(Resource.Id.btn_activateprepaid);
            var btn_plus = view.FindViewById<Button>(Resource.Id.btn_plus);
            var btn_min = view.FindViewById<Button>(Resource.Id.btn_min);
            var btn_topup = view.FindViewById<Button>(Resource.Id.btn_topup);
            var lbl_refund = view.FindViewById<TextView>(Resource.Id.lbl_refund);


            // The Bind calls below only record bindings, which take effect when Apply runs at the
            // end.
            var bindingset = CreateBindingSet();
            bindingset.Bind(lbl_saldo).For(x => x.Text).To(vm => vm.CurrentSaldoText).OneWay();
            bindingset.Bind(lbl_saldo).For(x => x.BindClick()).To(vm => vm.HistoryCommand).OneWay();
            // The balance text and its icon both run HistoryCommand, so either one can be tapped.
            bindingset.Bind(icon_saldo).For(x => x.BindClick()).To(vm => vm.HistoryCommand).OneWay();
            bindingset.Bind(lbl_topupamount).For(x => x.Text).To(vm => vm.SaldoTopupText).OneWay();
            bindingset.Bind(btn_activateprepaid).For(x => x.Text).To(vm => vm.ActivatePrepaidLabel).OneWay();
            bindingset.Bind(btn_activateprepaid).For(x => x.BindClick()).To(vm => vm.ActivatePrepaidCommand).OneWay();
            // The converter turns the boolean into Visible when true and Gone when false, so a
            // hidden button takes no space.
            bindingset.Bind(btn_activateprepaid).For(x => x.Visibility).To(vm => vm.ActivatePrepaidVisible).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();
            bindingset.Bind(btn_plus).For(x => x.BindClick()).To(vm => vm.PlusCommand).OneWay();
            // The plus, minus and top-up buttons all use TopUpVisible, so they always appear and
            // disappear together.
            bindingset.Bind(btn_plus).For(x => x.Visibility).To(vm => vm.TopUpVisible).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();
            bindingset.Bind(btn_min).For(x => x.BindClick()).To(vm => vm.MinCommand).OneWay();
            bindingset.Bind(btn_min).For(x => x.Visibility).To(vm => vm.TopUpVisible).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();
            bindingset.Bind(btn_topup).For(x => x.Text).To(vm => vm.SaldoTopUpLabel).OneWay();
            bindingset.Bind(btn_topup).For(x => x.BindClick()).To(vm => vm.TopupCommand).OneWay();
            bindingset.Bind(btn_topup).For(x => x.Visibility).To(vm => vm.TopUpVisible).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();
            bindingset.Bind(lbl_refund).For(x => x.Text).To(vm => vm.SaldoRefundLabel).OneWay();
            // The refund label is tappable and runs RefundCommand; RefundButtonVisible controls
            // whether it is shown.
            bindingset.Bind(lbl_refund).For(x => x.BindClick()).To(vm => vm.RefundCommand).OneWay();
            bindingset.Bind(lbl_refund).For(x => x.Visibility).To(vm => vm.RefundButtonVisible).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();

            bindingset.Apply();
        }
    }
}
