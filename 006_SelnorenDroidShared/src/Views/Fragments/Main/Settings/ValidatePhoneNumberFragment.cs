/*
 * Screen for entering a code sent by SMS to confirm a phone number. When the view is created, it
 * starts the Play services SMS retriever and binds labels, the code field and the buttons to the
 * view model. It then gets a reCAPTCHA token and passes it to the send-SMS command. While the
 * fragment is resumed, the static SmsReceiver callback points at ReceivedSMS, which fills in the
 * code and validates it automatically.
 */
using System;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.SafetyNet;
using Google.Android.Material.TextField;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Receivers;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ValidatePhoneNumberFragment : BaseFragment<ValidatePhoneNumberViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_validatephonenumber;

        /// <summary>
        /// Kept as a field because ReceivedSMS writes into it; it stays null until OnViewCreated
        /// assigns it.
        /// </summary>
        private TextInputEditText _tietValidationCode;

        private SmsRetrieverClient _smsRetrieverClient;

        public override void OnResume()
        {
            base.OnResume();
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);

            // A static slot, so only the most recently resumed screen gets codes; OnPause clears
            // it again.
            SmsReceiver.ReceivedSmsAction = ReceivedSMS;
        }

        public override void OnPause()
        {
            // Cleared before the base call so an SMS arriving while paused is not applied to this
            // screen.
            SmsReceiver.ReceivedSmsAction = null;

            base.OnPause();
        }

        public override bool OnBackPressed()
        {
            ViewModel.CloseCommandWithResult.Execute();
            // Returning true marks Back as handled, so leaving goes only through the command that
            // carries a result.
            return true;
        }

        /// <summary>
        /// Must be async void to match the override; anything after the await runs after the
        /// bindings are applied, and its exceptions are caught locally.
        /// </summary>
        public override async void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            try
            {
                _smsRetrieverClient = SmsRetriever.GetClient(Context);
                // Started before the SMS is requested further down, so the retriever is already
                // listening. A failure here does not stop the bindings.
                _smsRetrieverClient.StartSmsRetriever();
            }
            catch (Exception)
            { }

            var set = CreateBindingSet();

            set.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.TitleLabel).OneWay();
            set.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvDescription)).For(x => x.Text).To(vm => vm.DescriptionLabel).OneWay();
            set.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvNumber)).For(x => x.Text).To(vm => vm.PhoneNumber).OneWay();
            set.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvValidationCode)).For(x => x.Text).To(vm => vm.ValidationCodeLabel).OneWay();

            var tilValidationCode = view.FindViewById<TextInputLayout>(Resource.Id.tilValidationCode);
            set.Bind(tilValidationCode).For(x => x.Error).To(vm => vm.ValidationCode.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            // ErrorEnabled is the inverse of IsValid, so the error text shows only while the code
            // is invalid.
            set.Bind(tilValidationCode).For(x => x.ErrorEnabled).To(vm => vm.ValidationCode.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            _tietValidationCode = view.FindViewById<TextInputEditText>(Resource.Id.tietValidationCode);

            // Unlike the other bindings this is not OneWay, so typed text reaches
            // ValidationCode.Value.
            set.Bind(_tietValidationCode).For(x => x.Text).To(vm => vm.ValidationCode.Value);

            var btnValidate = view.FindViewById<Android.Widget.Button>(Resource.Id.btnValidate);
            set.Bind(btnValidate).For(x => x.Text).To(vm => vm.ValidateLabel).OneWay();
            set.Bind(btnValidate).For(x => x.BindClick()).To(vm => vm.ValidateCommand).OneWay();

            var btnCancel = view.FindViewById<Android.Widget.Button>(Resource.Id.btnCancel);
            set.Bind(btnCancel).For(x => x.Text).To(vm => vm.CancelLabel).OneWay();
            set.Bind(btnCancel).For(x => x.BindClick()).To(vm => vm.CloseCommand).OneWay();

            set.Apply();

            try
            {
                var recaptchaResult = await SafetyNetClass.GetClient(Context).VerifyWithRecaptchaAsync("YOUR_RECAPTCHA_SITE_KEY");
                // The SMS is only requested with a non-empty token. On an empty token or an
                // exception nothing is sent; an exception is shown to the user.
                if (!string.IsNullOrEmpty(recaptchaResult.TokenResult))
                {
                    ViewModel.SendSMSCommand.Execute(recaptchaResult.TokenResult);
                }
            }
            catch (Exception ex)
            {
                // The fragment may have detached during the await, leaving no Context for the
                // toast.
                if (Context != null)
                {
                    Android.Widget.Toast.MakeText(Context, ex.Message, Android.Widget.ToastLength.Long).Show();
                }
            }
        }

        private void ReceivedSMS(string code)
        {
            // The receiver callback is marshalled onto the UI thread before touching the view;
            // with no current activity the code is dropped.
            Xamarin.Essentials.Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                if (_tietValidationCode == null)
                    return;

                _tietValidationCode.Text = code;
                // Setting Text updates ValidationCode.Value through the binding first, so
                // validation runs on the received code without a tap.
                ViewModel.ValidateCommand.Execute();
            });
        }
    }
}
