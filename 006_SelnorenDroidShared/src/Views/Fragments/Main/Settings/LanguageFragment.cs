/*
 * Shows the language settings screen, where a title, the current language and a save button are
 * bound to LanguageViewModel. Tapping the language runs LanguageClickCommand and tapping save runs
 * SaveCommand. The back button is routed to the view model's CloseCommand rather than handled
 * directly by the fragment.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class LanguageFragment : BaseFragment<LanguageViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_language;
        public override void OnResume()
        {
            base.OnResume();
            // ActivityToolbar can be null, so the up arrow is only set when a toolbar exists.
            if (ActivityToolbar != null)
                ActivityToolbar.SetDisplayHomeAsUpEnabled(true);
        }
        public override bool OnBackPressed()
        {
            // Returning true marks the back press as handled, leaving navigation to CloseCommand.
            ViewModel.CloseCommand.Execute();
            return true;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var set = this.CreateBindingSet<LanguageFragment, LanguageViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.LanguageLabel).OneWay();
            var tvLanguage = view.FindViewById<TextView>(Resource.Id.tvLanguage);
            set.Bind(tvLanguage).For(x => x.Text).To(vm => vm.Language).OneWay();
            // A tap on the language text runs LanguageClickCommand; One-way is enough because the
            // view only invokes the command.
            set.Bind(tvLanguage).For(x => x.BindClick()).To(vm => vm.LanguageClickCommand).OneWay();

            var btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            set.Bind(btnSave).For(x => x.Text).To(vm => vm.SaveLabel).OneWay();
            set.Bind(btnSave).For(x => x.BindClick()).To(vm => vm.SaveCommand).OneWay();

            // The bindings become active only here, after all of them are declared.
            set.Apply();
        }
    }
}
