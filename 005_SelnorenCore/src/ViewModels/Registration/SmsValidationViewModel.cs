/*
 * Drives the SMS step of registration: the user picks a country, enters a number and sends a code,
 * then enters the code to verify it. SendSmsCommand keeps the cleaned number and country code in
 * _registerData and starts a one-second countdown. VerifyCommand checks the code against those
 * kept values and passes _registerData on to ContactAndBillViewModel. The countdown, through Time
 * and Timer_Elapsed, keeps sending disabled until it runs out and reveals contact options after
 * the second expiry. Field values and flags are saved to the bundle as strings and restored once
 * Initialize has created the validatable fields.
 */
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using MvvmCross;
using MvvmCross.Plugin.Email;
using Selnoren.Core.Extensions;

namespace Selnoren.Core.ViewModels.Registration
{
    public class SmsValidationViewModel : BaseViewModel
    {
        private List<Country> _countries;
        /// <summary>
        /// Country code and number as last sent. VerifyCommand and SupportMailCommand read these
        /// rather than the live fields, so a code is verified against the number it was sent to.
        /// </summary>
        private Register _registerData;
        private string _forumUrl;
        private ValidatableObject<Country> _country;
        private ValidatableObject<string> _phoneNumber;
        private ValidatableObject<string> _validationCode;
        private bool _smsSend;
        private bool _isSendEnabled;
        private bool _isValidationEnabled;
        private string _nextButtonLabel;
        private Timer _timer;
        private int _time;
        private readonly IMvxWebBrowserTask _webBrowserTask;
        private string _sendSmsLabel;
        private bool _isTimerEnabled;
        /// <summary>
        /// Counts countdowns that reached zero. It is not written to the bundle, so it starts again
        /// at zero after a state reload.
        /// </summary>
        private int _timerOut;
        private bool _showContact;
        private bool _isPhoneNumberEnabled;
        private bool _showBot;
        /// <summary>
        /// Bundle that arrived before Initialize created the fields; Initialize replays it at its
        /// end.
        /// </summary>
        private IMvxBundle _pendingState;

        public SmsValidationViewModel(
            IMvxWebBrowserTask webBrowserTask)
        {
            _webBrowserTask = webBrowserTask;
            _registerData = new Register();
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            // The next button starts as Send and becomes Resend after a successful send.
            NextButtonLabel = SendLabel;
            ForumUrl = AppSettings.RecaptchaUrl;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Resumes a countdown that ViewDisappearing paused. Without this check, a countdown
            // that has finished would keep ticking below zero and never reach the stop at zero.
            if (IsTimerEnabled)
            {
                _timer?.Start();
            }
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            _timer?.Stop();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            _countries = LocalizationHelper.GetCountryList(true);

            // A 1000 ms interval makes each Elapsed tick one second of Time.
            _timer = new Timer(1000);
            _timer.Elapsed += Timer_Elapsed;

            SendSmsLabel = SendLabel;

            Country = new ValidatableObject<Country>
            {
                Validations =
        {
            new Validation.Rules.IsNotNullOrEmptyRule<Country>
            {
                ValidationMessage = "SelectValue".Localize()
            }
        }
            };

            // Send is enabled as soon as the number is non-empty; whether the number is valid is
            // checked only when sending.
            PhoneNumber = new ValidatableObject<string>
            {
                OnValueChanged = (v) =>
                {
                    IsSendEnabled = !string.IsNullOrEmpty(v);
                },
                Validations =
        {
            new Validation.Rules.IsNotNullOrEmptyRule<string>(),
            new Validation.Rules.PhoneNumberRule
            {
                ValidationMessage = "InvalidValue".Localize()
            }
        }
            };

            // Verify is enabled whenever the code field is non-empty.
            ValidationCode = new ValidatableObject<string>
            {
                OnValueChanged = (v) =>
                {
                    IsValidationEnabled = !string.IsNullOrEmpty(v);
                },
                Validations =
        {
            new Validation.Rules.IsNotNullOrEmptyRule<string>()
        }
            };

            if (_pendingState != null)
            {
                ReloadFromBundle(_pendingState);
            }
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // Country is written only once one has been chosen, which is why ReloadFromBundle
            // reads it with TryGetValue; every other key is always written and read by index.
            // Values go in as strings and come back through int.Parse and bool.Parse. Country must
            // already exist here, so Initialize has to have run.
            if (Country.Value != null)
            {
                bundle.Data["SelectedCountry"] = JsonConvert.SerializeObject(Country.Value);
            }

            bundle.Data["PhoneNumber"] = PhoneNumber.Value;
            bundle.Data["ValidationCode"] = ValidationCode.Value;
            bundle.Data["Time"] = Time.ToString();
            bundle.Data["SmsSend"] = SmsSend.ToString();
            bundle.Data["IsSendEnabled"] = IsSendEnabled.ToString();
            bundle.Data["IsValidationEnabled"] = IsValidationEnabled.ToString();
            bundle.Data["IsPhoneNumberEnabled"] = IsPhoneNumberEnabled.ToString();
            bundle.Data["IsTimerEnabled"] = IsTimerEnabled.ToString();
            bundle.Data["ShowContact"] = ShowContact.ToString();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            // base.ReloadFromBundle runs only on the first call; the replay from Initialize skips
            // it.
            if (_pendingState == null)
            {
                base.ReloadFromBundle(state);
            }

            // The validatable objects are created in Initialize, which runs after this. The state is
            // kept and applied again once they exist.
            if (Country == null)
            {
                _pendingState = state;
                return;
            }
            _pendingState = null;

            // Rebuilt from the restored fields; the country code is set only if a country was
            // saved, and ValidationCode is copied in only after a successful verify.
            _registerData = new Register();

            if (state.Data.TryGetValue("SelectedCountry", out string selectedCountry))
            {
                Country.Value = JsonConvert.DeserializeObject<Country>(selectedCountry);
                _registerData.PhoneCountryCode = Country.Value.CountryPhoneCode;
            }

            PhoneNumber.Value = state.Data["PhoneNumber"];
            ValidationCode.Value = state.Data["ValidationCode"];
            Time = int.Parse(state.Data["Time"]);

            // The flags are applied after the values, so they override anything the value change
            // callbacks set, such as IsSendEnabled following PhoneNumber.
            SmsSend = bool.Parse(state.Data["SmsSend"]);
            IsSendEnabled = bool.Parse(state.Data["IsSendEnabled"]);
            IsValidationEnabled = bool.Parse(state.Data["IsValidationEnabled"]);
            IsPhoneNumberEnabled = bool.Parse(state.Data["IsPhoneNumberEnabled"]); 
            IsTimerEnabled = bool.Parse(state.Data["IsTimerEnabled"]);
            ShowContact = bool.Parse(state.Data["ShowContact"]);

            _registerData.PhoneNumber = PhoneNumber.Value;
        }

        // LOCALIZATION
        public string SmsValidationTitleLabel => "SmsValidationTitle".Localize();
        public string SmsValidationSubTitleLabel => "SmsValidationSubTitle".Localize();

        public string SendLabel => "Send".Localize();
        public string VerifyLabel => "Verify".Localize();
        public string ValidationCodeLabel => "ValidationCode".Localize();
        public string LoginLabel => "Login".Localize();
        public string ResendLabel => "Resend".Localize();

        public string SelectLbl => "Select".Localize();

        public string SupportPhoneNumberLbl => $"T: {AppSettings.SupportPhoneNumber}";
        public string ContactFormlabel => "ContactForm".Localize();
        public string SupportEmailLbl => $"E: {AppSettings.SupportEmail}";
        public string ContactUsLabel => "RegistrationContactUs".Localize();

        // MAIN
        public string ForumUrl
        {
            get => _forumUrl;
            set
            {
                _forumUrl = value;
                RaisePropertyChanged(nameof(ForumUrl));
            }
        }

        public ValidatableObject<Country> Country
        {
            get => _country;
            set
            {
                _country = value;
                RaisePropertyChanged(nameof(Country));
            }
        }

        public ValidatableObject<string> PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                _phoneNumber = value;
                RaisePropertyChanged(nameof(PhoneNumber));
            }
        }

        public ValidatableObject<string> ValidationCode
        {
            get => _validationCode;
            set
            {
                _validationCode = value;
                RaisePropertyChanged(nameof(ValidationCode));
            }
        }

        public bool SmsSend
        {
            get => _smsSend;
            set
            {
                _smsSend = value;
                RaisePropertyChanged(nameof(SmsSend));
            }
        }

        public bool IsSendEnabled
        {
            get => _isSendEnabled;
            set
            {
                _isSendEnabled = value;
                RaisePropertyChanged(nameof(IsSendEnabled));
            }
        }

        public bool IsValidationEnabled
        {
            get => _isValidationEnabled;
            set
            {
                _isValidationEnabled = value;
                RaisePropertyChanged(nameof(IsValidationEnabled));
            }
        }

        public string NextButtonLabel
        {
            get => _nextButtonLabel;
            set
            {
                _nextButtonLabel = value;
                RaisePropertyChanged(nameof(NextButtonLabel));
            }
        }

        /// <summary>
        /// Setting Time rewrites SendSmsLabel, which raises the change notification; Time itself
        /// raises none. Example: 9 shows the CodeSent text followed by 00:09.
        /// </summary>
        public int Time
        {
            get => _time;
            set
            {
                _time = value;
                SendSmsLabel = $"{"CodeSent".Localize()} 00:{value:00}";
            }
        }

        public string SendSmsLabel
        {
            get => _sendSmsLabel;
            set
            {
                _sendSmsLabel = value;
                RaisePropertyChanged(nameof(SendSmsLabel));
            }
        }

        public bool IsTimerEnabled
        {
            get => _isTimerEnabled;
            set
            {
                _isTimerEnabled = value;
                RaisePropertyChanged(nameof(IsTimerEnabled));
            }
        }

        public bool ShowContact
        {
            get => _showContact;
            set
            {
                _showContact = value;
                RaisePropertyChanged(nameof(ShowContact));
            }
        }

        public bool IsPhoneNumberEnabled
        {
            get => _isPhoneNumberEnabled;
            set
            {
                _isPhoneNumberEnabled = value;
                RaisePropertyChanged(nameof(IsPhoneNumberEnabled));
            }
        }

        public bool ShowBot
        {
            get => _showBot;
            set
            {
                _showBot = value;
                RaisePropertyChanged(nameof(ShowBot));
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Counts down one per tick. At zero the expiry is counted and the countdown stopped.
            // Example: the first expiry sets _timerOut to 1, and a resend that also runs out makes
            // it 2, which shows the contact options.
            Time--;

            if (Time == 0)
            {
                _timerOut++;
                if (_timerOut >= 2) ShowContact = true;
                StopTimer();
            }
        }

        private void StopTimer()
        {
            // Returns the view to its ready-to-send state: Send is enabled again, its label is
            // reset and the countdown flag is cleared.
            _timer.Stop();
            IsSendEnabled = true;
            SendSmsLabel = SendLabel;
            IsTimerEnabled = false;
        }

        /// <summary>
        /// Drops one leading zero and puts the country code in front. For example, 31 and
        /// 0612345678 give 31612345678. phoneNumber must be non-empty, because index 0 is read.
        /// </summary>
        public string FormatPhoneNumber(string countryPhoneCode, string phoneNumber)
        {
            // Remove leading zero.
            return phoneNumber[0] == '0' ? $"{countryPhoneCode}{phoneNumber.Remove(0, 1)}" : $"{countryPhoneCode}{phoneNumber}";
        }

        public IMvxCommand CountryClickCommand
        {
            // Each get builds a new command. Null picks and entries whose name contains "--" are
            // ignored; the phone field is enabled only after a country is accepted.
            get => new MvxCommand(() =>
            {
                DialogService.ShowPickerDialogSmsCountry(_countries, (country) =>
                {
                    if (country == null || country.CountryName.Contains("--")) return;
                    Country.Value = country;
                    IsPhoneNumberEnabled = true;
                });
            });
        }

        public IMvxCommand BotCommand
        {
            get => new MvxCommand(() =>
            {
                ShowBot = true;
            });
        }

        public IMvxCommand<string> SendSmsCommand
        {
            get => new MvxCommand<string>(token =>
                  TaskNotifier = SyterelNotifyTask.Create(async () =>
                  {
                      if (!string.IsNullOrWhiteSpace(PhoneNumber.Value))
                      {
                          // Everything but digits is stripped before validation, so "06 12-34"
                          // becomes "061234".
                          PhoneNumber.Value = Regex.Replace(PhoneNumber.Value, @"[^0-9]", string.Empty);
                      }
                      // && short-circuits, so the number is validated only when the country
                      // passes.
                      if (Country.Validate() && PhoneNumber.Validate())
                      {
                          // The countdown starts before the request, so Send stays disabled while
                          // the request is running: 90 seconds on iOS, 30 elsewhere.
                          IsTimerEnabled = true;
                          IsSendEnabled = false;

                          if (DeviceInfo.Platform == DevicePlatform.iOS)
                          {
                              Time = 90;
                          }
                          else
                          {
                              Time = 30;
                          }

                          _timer.Start();

                          _registerData.PhoneNumber = PhoneNumber.Value;
                          _registerData.PhoneCountryCode = Country.Value.CountryPhoneCode;
                          // A false result means the send was rejected: the countdown stops, Send
                          // is enabled again and the number field is marked invalid.
                          SmsSend = await AccountService.RegistrationSendSmsAsync(_registerData.PhoneCountryCode, _registerData.PhoneNumber, token);
                          if (SmsSend)
                          {
                              NextButtonLabel = ResendLabel;
                          }
                          else
                          {
                              StopTimer();
                              PhoneNumber.SetError("FieldInvalid".Localize());
                              DialogService.Alert("FieldInvalid".Localize());
                          }
                      }
                      else
                      {
                          DialogService.Alert("FieldInvalid".Localize());
                      }
                  }, (exception) =>
                  {
                      // StopTimer runs first and enables Send again. For error code 80 the next
                      // lines disable Send again, show the contact options and set SmsSend true as
                      // if the code had been sent. Any other error sets SmsSend false.
                      StopTimer();

                      if (exception is RaltelorException ex && ex.ErrorCode == 80)
                      {
                          IsSendEnabled = false;
                          ShowContact = true;
                          SmsSend = true;
                      }
                      else
                      {
                          SmsSend = false;
                      }

                      HandleExceptionAsync(exception);
                  }));
        }

        public IMvxCommand VerifyCommand
        {
            get => new MvxCommand(async () =>
                   TaskNotifier = SyterelNotifyTask.Create(async () =>
                   {
                       // Checks the code against the country code and number from the last send,
                       // not the live fields. Only on success is the code stored and _registerData
                       // passed to the next screen.
                       if (await AccountService.RegistrationValidateSmsAsync(_registerData.PhoneCountryCode, _registerData.PhoneNumber, ValidationCode.Value))
                       {
                           _registerData.ValidationCode = ValidationCode.Value;
                           await this.NavigateAsync<ContactAndBillViewModel, Register>(_registerData);
                       }
                       else
                       {
                           ValidationCode.SetError("FieldInvalid".Localize());
                           DialogService.Alert("FieldInvalid".Localize());
                       }
                   }, (ex) =>
                   {
                       // Error code 41 also marks the code field invalid, before the general
                       // exception handling.
                       if (ex is RaltelorException utiqEx && utiqEx.ErrorCode == 41)
                       {
                           ValidationCode.SetError("FieldInvalid".Localize());
                       }

                       HandleExceptionAsync(ex);
                   }));
        }

        public IMvxCommand SupportWebCommand => new MvxCommand(() =>
        {
            _webBrowserTask.ShowWebPage(AppSettings.SupportUrl);
        });

        public IMvxCommand SupportMailCommand => new MvxCommand(() =>
        {
            try
            {
                // Any exception in this block, including one from formatting the stored number,
                // ends in the no-mail-account alert.
                string phone = FormatPhoneNumber(_registerData.PhoneCountryCode, _registerData.PhoneNumber);
                var email = Mvx.IoCProvider.Resolve<IMvxComposeEmailTask>();
                email.ComposeEmail(AppSettings.SupportEmail, string.Empty, $"Validation code {phone}", $"I have not received the validation code for {phone}");
            }
            catch (Exception)
            {
                DialogService.Alert("MessageNoMailAccount".Localize());
            }
        });

        public IMvxCommand SupportPhoneCommand => new MvxCommand(() =>
        {
            PhoneDialer.Open(AppSettings.SupportPhoneNumber);
        });

        /// <summary>
        /// A single Close item, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                // CLOSE
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Close,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Close"
                }
            };
        }

        public override string GetTitle()
        {
            return "RegisterTitle".Localize();
        }
    }
}
