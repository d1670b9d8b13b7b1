/*
 * Shows the registration congratulations screen. The subtitle is built once from the view model's
 * text parts, with the email address drawn as a tappable mailto link in the link color. The title,
 * the next button's label and its click are wired through MvvmCross bindings. The subtitle is
 * assigned directly rather than bound, so it does not follow later changes to those strings.
 */
using Android.Graphics;
using Android.OS;
using Android.Text.Style;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Registration;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

using System;
using System.Linq;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Views.Fragments.Registration
{
        [BuildingBlockFragmentPresentation(typeof(RegisterContainerViewModel), AddToBackStack = true)]
    public class CongratulationsFragment : BaseFragment<CongratulationsViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_registration_congratulations;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tvSubtitle = view.FindViewById<TextView>(Resource.Id.tvSubtitle);
            // Each "<br/>" marker becomes a newline because the TextView shows the spanned text
            // literally. The parts are joined with no separator, so any spacing must come from the
            // strings themselves. The email part gets a URLSpan for the mailto target and a color
            // span for its look.
            tvSubtitle.TextFormatted = new Xamarin.Spanny.Spanny(ViewModel.CongratulationsTextPart1.Replace("<br/>","\n"))
                                    .Append(ViewModel.CongratulationsTextEmail, 
                                        new URLSpan("mailto:" + ViewModel.CongratulationsTextEmail), 
                                        new ForegroundColorSpan(this.Context.GetColorCompat(Resource.Color.linkColor)))
                                    .Append(ViewModel.CongratulationsTextPart2.Replace("<br/>", "\n"))
                                    .Append(ViewModel.CongratulationsEnjoyLabel.Replace("<br/>", "\n"));
            // Without a link movement method the URLSpan is drawn, but taps on it do nothing.
            tvSubtitle.MovementMethod = LinkMovementMethod.Instance;


            var set = CreateBindingSet();

            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle))
                .For(x => x.Text)
                .To(vm => vm.CongratulationsTitleLabel)
                .OneWay();

            var btnNext = view.FindViewById<Button>(Resource.Id.btnNext);
            set.Bind(btnNext)
                .For(x => x.Text)
                .To(vm => vm.NextLabel)
                .OneWay();
            set.Bind(btnNext)
                .For(x => x.BindClick())
                .To(vm => vm.NextCommand);
            // Bindings declared on the set take effect only once this runs.
            set.Apply();
        }
    }
}
