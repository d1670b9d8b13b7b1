/*
 * Shows the disclaimer text with two tappable links for the privacy statement and the terms and
 * conditions. Like the reservation detail screen, it enables the toolbar up arrow on resume and
 * binds its views one-way to the view model once the view is created. The two link labels pass
 * through UnderlineConverter into TextFormatted, taps run view model commands, and the terms link
 * is hidden when the view model reports no terms.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;
using Selnoren.Droid.Shared.Converters;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class DisclaimerFragment : BaseFragment<DisclaimerViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_disclaimer;

        public override void OnResume()
        {
            base.OnResume();
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each id must exist in fragment_disclaimer, the layout named by FragmentLayoutId, for
            // its view to be found.
            var disclaimer = view.FindViewById<TextView>(Resource.Id.Disclaimer);
            var privacy = view.FindViewById<TextView>(Resource.Id.Privacy);
            var terms = view.FindViewById<TextView>(Resource.Id.TermsCondition);
            
            var bindingSet = CreateBindingSet();

            bindingSet.Bind(disclaimer).For(x => x.Text).To(vm => vm.DisclaimerDescriptionLabel).OneWay();

            // TextFormatted is bound rather than Text so the converter's formatted result keeps
            // its styling on the TextView.
            bindingSet.Bind(privacy).For(x => x.TextFormatted)
                .To(vm => vm.PrivacyStatementUrlLabel).WithConversion<UnderlineConverter>().OneWay();

            bindingSet.Bind(privacy).For(x => x.BindClick()).To(vm => vm.PrivacyCommand).OneWay();

            bindingSet.Bind(terms).For(x => x.TextFormatted)
                .To(vm => vm.TermsAndConditionsUrlLabel).WithConversion<UnderlineConverter>().OneWay();

            // True shows the terms link and false hides it, so the terms command can only be
            // tapped when terms exist.
            bindingSet.Bind(terms).For(x => x.Visibility)
                .To(vm => vm.HasTermsAndConditions).WithConversion<MvxVisibilityValueConverter>().OneWay();

            bindingSet.Bind(terms).For(x => x.BindClick()).To(vm => vm.TermsCommand).OneWay();


            // Apply starts every binding above at once; before it the views show only what the
            // layout gives them.
            bindingSet.Apply();
        }
    }
}
