/*
 * Drives the phone-verification step of registration: the user picks a country and enters a phone
 * number, a reCAPTCHA check gates sending the SMS, and the code that arrives is typed in or filled
 * in automatically, then verified. OnViewCreated connects every widget to SmsValidationViewModel
 * through one binding set. Only the send button uses a click event instead of a command binding. A
 * successful check passes its token to SendSmsCommand and starts the SMS Retriever. While the
 * fragment is resumed, the static SmsReceiver.ReceivedSmsAction points to ReceivedSMS, which
 * writes the code into the field and runs VerifyCommand.
 */
using System;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.SafetyNet;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Selnoren.Core.ViewModels.Registration;
using Selnoren.Droid.Shared.Receivers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Xamarin.Essentials;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Core.Validation;
using MvvmCross.Platforms.Android.Binding;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;

namespace Selnoren.Droid.Shared.Views.Fragments.Registration
{
    [BuildingBlockFragmentPresentation(typeof(RegisterContainerViewModel))]
    public class SmsValidationFragment : BaseFragment<SmsValidationViewModel>
    {
        /// <summary>
        /// Created in OnViewCreated from the fragment's Context and used only after a successful
        /// reCAPTCHA check, to start the SMS Retriever.
        /// </summary>
        private SmsRetrieverClient _smsRetrieverClient;

        /// <summary>
        /// Kept as a field, unlike most widgets, because the SmsSend setter and ReceivedSMS reach
        /// it after OnViewCreated returns.
        /// </summary>
        private TextInputEditText _tietVerificationCode;
        private bool _smsSend;

        protected override int FragmentLayoutId => Resource.Layout.fragment_registration_smsvalidation;

        public bool SmsSend
        {
            get => _smsSend;
            // Bound from the view model's SmsSend. The field is assigned in OnViewCreated before
            // set.Apply pushes the first values, so it is already set when this setter first runs.
            set
            {
                _smsSend = value;
                // Only a value of true moves focus, so the user lands in the code field once the
                // SMS is sent; false leaves focus where it is.
                if (_smsSend)
                {
                    _tietVerificationCode.RequestFocus();
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // The action is a single static delegate assigned here and cleared on pause, so
            // ReceivedSMS is reachable only while this fragment is in the foreground.
            SmsReceiver.ReceivedSmsAction = ReceivedSMS;
        }

        public override void OnPause()
        {
            // Cleared before base.OnPause, so the receiver stops pointing at this fragment as it
            // leaves the foreground.
            SmsReceiver.ReceivedSmsAction = null;
            base.OnPause();
        }



        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Obtained before any send can happen, because the send button's handler calls
            // StartSmsRetriever on it.
            _smsRetrieverClient = SmsRetriever.GetClient(this.Context);

            _tietVerificationCode = view.FindViewById<TextInputEditText>(Resource.Id.tietVerificationCode);

            // Every binding below is collected on this set and takes effect together at set.Apply.
            var set = this.CreateBindingSet<SmsValidationFragment, SmsValidationViewModel>();


            // Binds the fragment's own SmsSend property, so the view model drives the focus change
            // in its setter.
            set.Bind(this)
              .For(x => x.SmsSend)
              .To(vm => vm.SmsSend);



            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.SmsValidationTitleLabel).OneWay();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvSubtitle)).For(x => x.Text).To(vm => vm.SmsValidationSubTitleLabel).OneWay();

            //Country
            var tilCountry = view.FindViewById<TextInputLayout>(Resource.Id.tilCountry);
            var tieCountry = view.FindViewById<TextInputEditText>(Resource.Id.tietCountry);



            // The error text comes from the Errors list. The next binding sets ErrorEnabled to the
            // inverse of IsValid, so the message shows only while the country is invalid. The
            // phone number and the validation code use the same pair of bindings.
            set.Bind(tilCountry)
              .For(x => x.Error)
              .To(vm => vm.Country.Errors)
               .WithConversion<ValidatableErrorTextConverter>()
              .OneWay();

            set.Bind(tilCountry)
              .For(x => x.ErrorEnabled)
              .To(vm => vm.Country.IsValid)
              .WithConversion<InvertBoolConverter>()
              .OneWay();

            set.Bind(tieCountry)
              .For(x => x.Text)
              .To(vm => vm.Country.Value.SmsDisplayInput);

            // Tapping the country field runs CountryClickCommand, so the country is chosen through
            // the view model rather than typed.
            set.Bind(tieCountry)
               .For(x=>x.BindClick())
               .To(vm => vm.CountryClickCommand);




            var tilPhone = view.FindViewById<TextInputLayout>(Resource.Id.tilPhoneNumber);
            var tiePhone = view.FindViewById<TextInputEditText>(Resource.Id.tietPhoneNumber);
            set.Bind(tilPhone)
              .For(x => x.Error)
              .To(vm => vm.PhoneNumber.Errors)
               .WithConversion<ValidatableErrorTextConverter>()
              .OneWay();

            set.Bind(tilPhone)
              .For(x => x.ErrorEnabled)
              .To(vm => vm.PhoneNumber.IsValid)
              .WithConversion<InvertBoolConverter>()
              .OneWay();


            set.Bind(tiePhone)
             .For(x => x.Text)
             .To(vm => vm.PhoneNumber.Value);

            // Whether the number can be edited is controlled by IsPhoneNumberEnabled in the view
            // model.
            set.Bind(tiePhone)
             .For(x => x.Enabled)
             .To(vm => vm.IsPhoneNumberEnabled);

            //Send button
            var btnSend = view.FindViewById<Button>(Resource.Id.btnSend);
            // Uses a plain Click event rather than a command binding, because a reCAPTCHA token
            // must be obtained before SendSmsCommand can run.
            btnSend.Click += Btn_send_Click;
            set.Bind(btnSend)
              .For(x => x.Text)
              .To(vm => vm.SendSmsLabel);

            set.Bind(btnSend)
              .For(x => x.Enabled)
              .To(vm => vm.IsSendEnabled);

            // Clickable follows the same flag as Enabled, so a disabled button also ignores taps.
            set.Bind(btnSend)
              .For(x => x.Clickable)
              .To(vm => vm.IsSendEnabled);


            var lbl_contactlabel = view.FindViewById<TextView>(Resource.Id.lbl_contactlabel);

            set.Bind(lbl_contactlabel)
                .For(x => x.Text)
                .To(vm => vm.ContactUsLabel)
                .OneWay();


            // The contact label, form link, support phone and support email all bind visibility to
            // ShowContact, so they appear and disappear together.
            set.Bind(lbl_contactlabel)
                 .For(x => x.Visibility)
                 .To(vm => vm.ShowContact)
                 .WithConversion<MvxVisibilityValueConverter>();


            var lbl_contactform = view.FindViewById<TextView>(Resource.Id.lbl_contactform);

            set.Bind(lbl_contactform)
                .For(x => x.Text)
                .To(vm => vm.ContactFormlabel)
                .OneWay();

            // Tapping the contact form text runs SupportWebCommand. The phone and email labels
            // below do the same with their own commands.
            set.Bind(lbl_contactform)
              .For(x => x.BindClick())
              .To(vm => vm.SupportWebCommand);



            set.Bind(lbl_contactform)
                 .For(x => x.Visibility)
                 .To(vm => vm.ShowContact)
                 .WithConversion<MvxVisibilityValueConverter>();




            var lbl_supportphone = view.FindViewById<TextView>(Resource.Id.lbl_supportphone);

            set.Bind(lbl_supportphone)
                .For(x => x.Text)
                .To(vm => vm.SupportPhoneNumberLbl)
                .OneWay();

            set.Bind(lbl_supportphone)
           .For(x => x.BindClick())
           .To(vm => vm.SupportPhoneCommand);


            set.Bind(lbl_supportphone)
                 .For(x => x.Visibility)
                 .To(vm => vm.ShowContact)
                 .WithConversion<MvxVisibilityValueConverter>();

            var lbl_supportemail = view.FindViewById<TextView>(Resource.Id.lbl_supportemail);

            set.Bind(lbl_supportemail)
                .For(x => x.Text)
                .To(vm => vm.SupportEmailLbl)
                .OneWay();

            set.Bind(lbl_supportemail)
          .For(x => x.BindClick())
          .To(vm => vm.SupportMailCommand);

            set.Bind(lbl_supportemail)
                 .For(x => x.Visibility)
                 .To(vm => vm.ShowContact)
                 .WithConversion<MvxVisibilityValueConverter>();

            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_verifytitle))
                .For(x => x.Text)
                .To(vm => vm.ValidationCodeLabel);


            //Validation Code
            var tilVerificationCode = view.FindViewById<TextInputLayout>(Resource.Id.tilVerificationCode);
            set.Bind(tilVerificationCode)
              .For(x => x.Error)
              .To(vm => vm.ValidationCode.Errors)
               .WithConversion<ValidatableErrorTextConverter>()
              .OneWay();

            set.Bind(tilVerificationCode)
              .For(x => x.ErrorEnabled)
              .To(vm => vm.ValidationCode.IsValid)
              .WithConversion<InvertBoolConverter>()
              .OneWay();

            set.Bind(_tietVerificationCode)
              .For(x => x.Text)
              .To(vm => vm.ValidationCode.Value);

            //Verify button
            var btnVerify = view.FindViewById<Button>(Resource.Id.btnVerify);
            set.Bind(btnVerify)
              .For(x => x.Text)
              .To(vm => vm.VerifyLabel)
              .OneWay();

            set.Bind(btnVerify)
              .For(x => x.BindClick())
              .To(vm => vm.VerifyCommand);

            set.Bind(btnVerify)
              .For(x => x.Enabled)
              .To(vm => vm.IsValidationEnabled);


            // The whole verification section stays hidden until the view model reports SmsSend,
            // the same flag that focuses the code field.
            set.Bind(view.FindViewById(Resource.Id.cnt_verification))
              .For(x => x.Visibility)
              .To(vm => vm.SmsSend)
              .WithConversion<MvxVisibilityValueConverter>();


            var loginbutton = view.FindViewById<TextView>(Resource.Id.lbl_login);

            set.Bind(loginbutton)
                .For(x => x.Text)
                .To(vm => vm.LoginLabel)
                .OneWay();

            // The login text leaves this step through CloseCommand.
            set.Bind(loginbutton)
                .For(x => x.BindClick())
                .To(vm => vm.CloseCommand);




            // None of the bindings above reach the views until this call.
            set.Apply();
        }



        /// <summary>
        /// Async void because it is an event handler; the catch below logs every failure and shows
        /// its message, so a failed check or send does not pass silently.
        /// </summary>
        private async void Btn_send_Click(object? sender, EventArgs e)
        {
            try
            {
                // The reCAPTCHA call is awaited. A failure throws and ends in the catch below.
                var response = await SafetyNetClass.GetClient(this.Context).VerifyWithRecaptchaAsync("YOUR_RECAPTCHA_SITE_KEY");

                // An empty token gives no usable reCAPTCHA result, so no SMS is requested and the
                // user sees no message.
                if (string.IsNullOrEmpty(response.TokenResult))
                {
                    return;
                }

                // The token is passed as the command parameter. The retriever is started right
                // after the request is issued.
                this.ViewModel.SendSmsCommand.Execute(response.TokenResult);
                _smsRetrieverClient.StartSmsRetriever();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(nameof(SmsValidationFragment), ex.ToString());
                // Context becomes null if the fragment is detached during the await. In that case
                // the toast is skipped, but the log entry is still written.
                if (Context != null)
                {
                    Toast.MakeText(Context, ex.Message, ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Called through SmsReceiver.ReceivedSmsAction, so the work is posted to the current
        /// activity's UI thread. With no current activity, the code is dropped.
        /// </summary>
        public void ReceivedSMS(string code)
        {
            Xamarin.Essentials.Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                // Setting Text pushes the code into ValidationCode.Value through the two-way
                // binding before VerifyCommand runs, so verification sees the received code.
                _tietVerificationCode.Text = code;
                ViewModel.VerifyCommand.Execute();
            });
        }





    }
}
