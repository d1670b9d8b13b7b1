/*
 * Builds the Android screen for changing a password by wiring three password fields, two strength
 * labels and a save button to ChangePasswordViewModel through MvvmCross bindings. When the view is
 * created it collects every binding in one set, covering each field's label, typed text, error
 * text and error visibility, then applies them together. On every resume it turns on the toolbar's
 * up arrow. Validation results and strength values come from the view model, and this code only
 * displays them.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using BuildingBlockFragmentPresentationAttribute = Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes.BuildingBlockFragmentPresentationAttribute;


namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    /// <summary>
    /// Hosts this fragment under MainViewModel's screen and adds it to the back stack, so pressing
    /// back returns to the previous fragment.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ChangePasswordFragment : BaseFragment<ChangePasswordViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_changepassword;

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, not only the first. If ActivityToolbar is null the call is
            // skipped.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // None of the bindings below take effect until Apply is called at the end of this
            // method.
            var bindingSet = CreateBindingSet();

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvCurrentPassword)).For(x => x.Text).To(vm => vm.CurrentPasswordLabel).OneWay();
            var tilCurrentPassword = view.FindViewById<TextInputLayout>(Resource.Id.tilCurrentPassword);
            // The converter turns the field's Errors into the single text the layout shows under
            // the input.
            bindingSet.Bind(tilCurrentPassword).For(x => x.Error).To(vm => vm.CurrentPassword.Errors)
                .WithConversion<ValidatableErrorTextConverter>().OneWay();
            // ErrorEnabled is the inverse of IsValid: when IsValid is false, ErrorEnabled is true
            // and the error area appears.
            bindingSet.Bind(tilCurrentPassword).For(x => x.ErrorEnabled)
                .To(vm => vm.CurrentPassword.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            // No mode is given, so the EditText default of two-way applies and typed text is
            // written back to CurrentPassword.Value.
            bindingSet.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietCurrentPassword)).For(x => x.Text).To(vm => vm.CurrentPassword.Value);

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvNewPassword)).For(x => x.Text).To(vm => vm.NewPasswordLabel).OneWay();
            var tilNewPassword = view.FindViewById<TextInputLayout>(Resource.Id.tilNewPassword);
            bindingSet.Bind(tilNewPassword).For(x => x.Error).To(vm => vm.NewPassword.Errors)
                .WithConversion<ValidatableErrorTextConverter>().OneWay();
            bindingSet.Bind(tilNewPassword).For(x => x.ErrorEnabled)
                .To(vm => vm.NewPassword.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            bindingSet.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietNewPassword)).For(x => x.Text).To(vm => vm.NewPassword.Value);

            var tvNewPasswordStrength = view.FindViewById<TextView>(Resource.Id.tvNewPasswordStrength);
            bindingSet.Bind(tvNewPasswordStrength).For(x => x.Text).To(vm => vm.NewPasswordStrength);
            // The converter turns the view model's color value into a native Android color before
            // it is set on the label.
            bindingSet.Bind(tvNewPasswordStrength).For(x => x.BindTextColor()).To(vm => vm.NewPasswordStrengthColor).WithConversion<MvxNativeColorValueConverter>();

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvNewPasswordRepeat)).For(x => x.Text).To(vm => vm.RepeatPasswordLabel).OneWay();
            var tilNewPasswordRepeat = view.FindViewById<TextInputLayout>(Resource.Id.tilNewPasswordRepeat);
            bindingSet.Bind(tilNewPasswordRepeat).For(x => x.Error).To(vm => vm.NewPasswordRepeat.Errors)
                .WithConversion<ValidatableErrorTextConverter>().OneWay();
            bindingSet.Bind(tilNewPasswordRepeat).For(x => x.ErrorEnabled)
                .To(vm => vm.NewPasswordRepeat.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            bindingSet.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietNewPasswordRepeat)).For(x => x.Text).To(vm => vm.NewPasswordRepeat.Value);

            // The repeat field has its own strength label, bound to separate view model properties
            // from the new-password label.
            var tvNewPasswordRepeatStrength = view.FindViewById<TextView>(Resource.Id.tvNewPasswordRepeatStrength);
            bindingSet.Bind(tvNewPasswordRepeatStrength).For(x => x.Text).To(vm => vm.NewPasswordRepeatStrength);
            bindingSet.Bind(tvNewPasswordRepeatStrength).For(x => x.BindTextColor()).To(vm => vm.NewPasswordRepeatStrengthColor).WithConversion<MvxNativeColorValueConverter>();

            var btnSave = view.FindViewById<Android.Widget.Button>(Resource.Id.btnSave);
            bindingSet.Bind(btnSave).For(x => x.Text).To(vm => vm.SaveLabel).OneWay();
            // A tap on the button runs SaveCommand.
            bindingSet.Bind(btnSave).For(x => x.BindClick()).To(vm => vm.SaveCommand).OneWay();

            // Applies every binding collected above in one step.
            bindingSet.Apply();
        }
    }
}
