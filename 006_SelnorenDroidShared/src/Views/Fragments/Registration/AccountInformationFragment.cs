/*
 * Builds the account-information step of registration on top of the view the base class inflates.
 * It first sets the terms checkbox text to a localized sentence with a clickable link, then
 * collects bindings for every label, input, validation display and button in one set and applies
 * them at the end. Label texts flow one-way from the view model. Entered values for currency,
 * email, password and their repeats are bound to each field's Value. Validation results come back
 * as Errors and IsValid, converted into each input layout's error text and error flag. Taps on
 * currency, terms, previous and next run view model commands.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Registration;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Xamarin.Spanny;

namespace Selnoren.Droid.Shared.Views.Fragments.Registration
{
    /// <summary>
    /// Shows this fragment inside the container for RegisterContainerViewModel and adds it to the
    /// back stack, so going back returns to the previous step.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(RegisterContainerViewModel), AddToBackStack = true)]
    public class AccountInformationFragment : BaseFragment<AccountInformationViewModel>
    {
        /// <summary>
        /// Layout the base class is expected to inflate; every FindViewById below relies on the ids
        /// in this layout.
        /// </summary>
        protected override int FragmentLayoutId => Resource.Layout.fragment_registration_accountinformation;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Called first so the base setup, including the view model and binding context, is in
            // place before any lookup or binding.
            base.OnViewCreated(view, savedInstanceState);

            var cbTerms = view.FindViewById<CheckBox>(Resource.Id.cbTerms);

            // Localization
            cbTerms.TextFormatted = new Spanny(ViewModel.IAgreeWithLabel).Append(" ").Append(ViewModel.TermsAndConditionsLabel, new URLSpan(ViewModel.TermsAndConditionUrl), new ForegroundColorSpan(Context.GetColorCompat(Resource.Color.linkColor)));
            // Without LinkMovementMethod the URLSpan is only styled text and tapping it does
            // nothing; with it, a tap on the terms label follows TermsAndConditionUrl.
            cbTerms.MovementMethod = LinkMovementMethod.Instance;

            // Each Bind below only registers a binding in this set; none takes effect until Apply
            // at the end.
            var set = CreateBindingSet();

            // Account information title
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.AccountInformationTitleLabel).OneWay();

            // Currency
            var tvCurrency = view.FindViewById<TextView>(Resource.Id.tvCurrency);
            set.Bind(tvCurrency).For(x => x.Text).To(vm => vm.CurrencyLabel).OneWay();
            // ShowCurrency drives the label, the input layout and the edit text together, so the
            // whole currency block hides or shows as one.
            set.Bind(tvCurrency).For(x => x.BindVisible()).To(vm => vm.ShowCurrency).OneWay();

            var tilCurrency = view.FindViewById<TextInputLayout>(Resource.Id.tilCurrency);
            // Errors go through ValidatableErrorTextConverter to become the single error string
            // the layout shows under the field.
            set.Bind(tilCurrency).For(x => x.Error).To(vm => vm.Currency.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            // IsValid is inverted, so a valid field disables the error line. For example, IsValid
            // false becomes ErrorEnabled true and the converted Errors text appears. The same
            // pairing repeats for every validated field below.
            set.Bind(tilCurrency).For(x => x.ErrorEnabled).To(vm => vm.Currency.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(tilCurrency).For(x => x.BindVisible()).To(vm => vm.ShowCurrency).OneWay();

            var tietCurrency = view.FindViewById<TextInputEditText>(Resource.Id.tietCurrency);
            // No OneWay is given, unlike the labels, so the mode falls to the framework default
            // for this target, which lets typed text reach Currency.Value.
            set.Bind(tietCurrency).For(x => x.Text).To(vm => vm.Currency.Value);
            // A tap on the field also runs CurrencyClickCommand, alongside the Value binding.
            set.Bind(tietCurrency).For(x => x.BindClick()).To(vm => vm.CurrencyClickCommand);
            set.Bind(tietCurrency).For(x => x.BindVisible()).To(vm => vm.ShowCurrency).OneWay();

            // Email address
            var tvEmail = view.FindViewById<TextView>(Resource.Id.tvEmail);
            set.Bind(tvEmail).For(x => x.Text).To(vm => vm.EmailAddressLabel).OneWay();

            var tilEmail = view.FindViewById<TextInputLayout>(Resource.Id.tilEmail);
            set.Bind(tilEmail).For(x => x.Error).To(vm => vm.Email.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilEmail).For(x => x.ErrorEnabled).To(vm => vm.Email.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            var tietEmail = view.FindViewById<TextInputEditText>(Resource.Id.tietEmail);
            set.Bind(tietEmail).For(x => x.Text).To(vm => vm.Email.Value);

            // Repeat email address
            var tvRepeatEmail = view.FindViewById<TextView>(Resource.Id.tvRepeatEmail);
            set.Bind(tvRepeatEmail).For(x => x.Text).To(vm => vm.RepeatEmailAddressLabel).OneWay();

            var tilRepeatEmail = view.FindViewById<TextInputLayout>(Resource.Id.tilRepeatEmail);
            set.Bind(tilRepeatEmail).For(x => x.Error).To(vm => vm.RepeatEmail.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilRepeatEmail).For(x => x.ErrorEnabled).To(vm => vm.RepeatEmail.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            var tietRepeatEmail = view.FindViewById<TextInputEditText>(Resource.Id.tietRepeatEmail);
            set.Bind(tietRepeatEmail).For(x => x.Text).To(vm => vm.RepeatEmail.Value);

            // Password
            var tvPassword = view.FindViewById<TextView>(Resource.Id.tvPassword);
            set.Bind(tvPassword).For(x => x.Text).To(vm => vm.PasswordLabel).OneWay();

            var tilPassword = view.FindViewById<TextInputLayout>(Resource.Id.tilPassword);
            set.Bind(tilPassword).For(x => x.Error).To(vm => vm.Password.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilPassword).For(x => x.ErrorEnabled).To(vm => vm.Password.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            var tietPassword = view.FindViewById<TextInputEditText>(Resource.Id.tietPassword);
            set.Bind(tietPassword).For(x => x.Text).To(vm => vm.Password.Value);

            // Password strength
            var tvPasswordStrength = view.FindViewById<TextView>(Resource.Id.tvPasswordStrength);
            // The strength text and its color are two separate view model properties, so they are
            // updated independently.
            set.Bind(tvPasswordStrength).For(x => x.Text).To(vm => vm.PasswordStrength);
            // The view model exposes a color value that MvxNativeColorValueConverter turns into
            // the native color the text view needs.
            set.Bind(tvPasswordStrength).For(x => x.BindTextColor()).To(vm => vm.PasswordStrengthColor).WithConversion<MvxNativeColorValueConverter>();

            // Password repeat
            var tvPasswordRepeat = view.FindViewById<TextView>(Resource.Id.tvPasswordRepeat);
            set.Bind(tvPasswordRepeat).For(x => x.Text).To(vm => vm.RepeatPasswordLabel).OneWay();

            var tilPasswordRepeat = view.FindViewById<TextInputLayout>(Resource.Id.tilPasswordRepeat);
            set.Bind(tilPasswordRepeat).For(x => x.Error).To(vm => vm.RepeatPassword.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilPasswordRepeat).For(x => x.ErrorEnabled).To(vm => vm.RepeatPassword.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            var tietPasswordRepeat = view.FindViewById<TextInputEditText>(Resource.Id.tietPasswordRepeat);
            set.Bind(tietPasswordRepeat).For(x => x.Text).To(vm => vm.RepeatPassword.Value);

            // Password repeat strength
            var tvPasswordRepeatStrength = view.FindViewById<TextView>(Resource.Id.tvPasswordRepeatStrength);
            set.Bind(tvPasswordRepeatStrength).For(x => x.Text).To(vm => vm.RepeatPasswordStrength);
            set.Bind(tvPasswordRepeatStrength).For(x => x.BindTextColor()).To(vm => vm.RepeatPasswordStrengthColor).WithConversion<MvxNativeColorValueConverter>();

            // Terms
            set.Bind(cbTerms).For(x => x.Checked).To(vm => vm.TermsAccepted).OneWay();
            // Checked is only one-way, so the box does not write its state back itself; a click
            // runs CheckCommand, which must update TermsAccepted for the tick to change.
            set.Bind(cbTerms).For(x => x.BindClick()).To(vm => vm.CheckCommand);

            // Buttons
            var btnPrevious = view.FindViewById<Button>(Resource.Id.btnPrevious);
            set.Bind(btnPrevious).For(x => x.Text).To(vm => vm.PreviousLabel).OneWay();
            set.Bind(btnPrevious).For(x => x.BindClick()).To(vm => vm.BackCommand);

            var btnNext = view.FindViewById<Button>(Resource.Id.btnNext);
            set.Bind(btnNext).For(x => x.Text).To(vm => vm.NextLabel).OneWay();
            set.Bind(btnNext).For(x => x.BindClick()).To(vm => vm.NextCommand);
            // Next is clickable only while NextEnabled is true, so the view model controls when
            // the step can be completed.
            set.Bind(btnNext).For(x => x.Enabled).To(vm => vm.NextEnabled);

            // Must come after all Bind calls; a binding added after this point would not be part
            // of the applied set.
            set.Apply();
        }
    }
}
