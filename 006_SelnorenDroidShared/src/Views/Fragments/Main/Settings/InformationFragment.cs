/*
 * Shows an information screen whose disclaimer text and privacy, terms and about rows take their
 * labels from InformationViewModel, with a tap on each row running its view-model command. The
 * terms row is shown only when the view model reports that terms exist.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    /// <summary>
    /// Shown under the MainViewModel host and added to the back stack, so back navigation returns
    /// to the prior screen.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class InformationFragment : BaseFragment<InformationViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_information;

        public override void OnResume()
        {
            base.OnResume();

            // Repeated on every resume so the up arrow comes back with the fragment; with no
            // toolbar the call is skipped.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view,
                                           Bundle savedInstanceState)
        {
            base.OnViewCreated(view,
                               savedInstanceState);

            var bindings = CreateBindingSet();

            bindings
              .Bind(view.FindViewById<TextView>(Resource.Id.tvDisclaimer))
              .For(x => x.Text)
              .To(vm => vm.DisclaimerDescriptionLabel)
              .OneWay();

            // Looked up once and bound twice, for its text and for its click command.
            var tvPrivacy = view.FindViewById<TextView>(Resource.Id.tvPrivacy);
            bindings
               .Bind(tvPrivacy)
               .For(x => x.Text)
               .To(vm => vm.PrivacyStatementUrlLabel)
               .OneWay();

            bindings
               .Bind(tvPrivacy)
               .For(x => x.BindClick())
               .To(vm => vm.PrivacyCommand)
               .OneWay();

            var tvTerms = view.FindViewById<TextView>(Resource.Id.tvTermsCondition);
            bindings
               .Bind(tvTerms)
               .For(x => x.Text)
               .To(vm => vm.TermsAndConditionsUrlLabel)
               .OneWay();

            // The converter maps false to Gone, so without terms the row is removed from the
            // layout, not just blanked.
            bindings
               .Bind(tvTerms)
               .For(x => x.Visibility)
               .To(vm => vm.HasTermsAndConditions)
               .WithConversion<MvxVisibilityValueConverter>()
               .OneWay();

            bindings
               .Bind(tvTerms)
               .For(x => x.BindClick())
               .To(vm => vm.TermsCommand)
               .OneWay();

            var tvAbout = view.FindViewById<TextView>(Resource.Id.tvAbout);
            bindings
               .Bind(tvAbout)
               .For(x => x.Text)
               .To(vm => vm.AboutUrlLabel)
               .OneWay();

            bindings
               .Bind(tvAbout)
               .For(x => x.BindClick())
               .To(vm => vm.AboutCommand)
               .OneWay();

            // None of the bindings act until Apply runs; without it labels stay empty and taps do
            // nothing.
            bindings.Apply();
        }
    }
}
