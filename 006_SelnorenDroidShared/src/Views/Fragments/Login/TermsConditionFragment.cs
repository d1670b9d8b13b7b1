/*
 * Terms-and-conditions screen shown inside the terms container, bound to TermsConditionViewModel.
 * It builds a label whose terms part links to the view model's URL. It then binds the description,
 * checkbox and next button, so the button is enabled only once the terms are accepted.
 */
using Android.Text.Style;
using Android.Widget;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Serilog;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Xamarin.Spanny;

namespace Selnoren.Droid.Shared.Views.Fragments.Login
{
    [BuildingBlockFragmentPresentation(typeof(TermsConditionContainerViewModel))]
    public class TermsConditionFragment : BaseFragment<TermsConditionViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_termscondition;

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so the up arrow stays hidden when returning to this screen;
            // the toolbar may be null.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);
        }

        public override void OnViewCreated(global::Android.Views.View? view, global::Android.OS.Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var tvDescription = view.FindViewById<TextView>(Resource.Id.tv_description);
            var lblTerms = view.FindViewById<TextView>(Resource.Id.lbl_terms);
            var cbTerms = view.FindViewById<CheckBox>(Resource.Id.cb_terms);
            var btnNext = view.FindViewById<Button>(Resource.Id.btn_next);

            lblTerms.TextFormatted = new Spanny(ViewModel.IAgreeWithLabel)
                .Append(" ")
                .Append(ViewModel.TermsAndConditionsLabel, new URLSpan(ViewModel.TermsAndConditionUrl), new ForegroundColorSpan(Context.GetColorCompat(Resource.Color.linkColor)));
            // Without LinkMovementMethod the URLSpan would still show, but taps would not open the
            // link.
            lblTerms.MovementMethod = global::Android.Text.Method.LinkMovementMethod.Instance;

            var set = CreateBindingSet();
            set.Bind(tvDescription).For(x => x.Text).To(vm => vm.DescriptionLabel);
            // One-way: the checkbox only mirrors TermsAccepted. A tap runs CheckCommand, and the
            // view model's value flows back into the box.
            set.Bind(cbTerms).For(x => x.Checked).To(vm => vm.TermsAccepted).OneWay();
            set.Bind(cbTerms).For(x => x.BindClick()).To(vm => vm.CheckCommand);
            set.Bind(btnNext).For(x => x.Text).To(vm => vm.NextLabel);
            set.Bind(btnNext).For(x => x.BindClick()).To(vm => vm.NextCommand);
            set.Bind(btnNext).For(x => x.Enabled).To(vm => vm.TermsAccepted).OneWay();
            // Bindings take effect only once Apply runs.
            set.Apply();
        }
    }
}
