/*
 * Runs the account-information step of registration. It takes the Register object from the
 * previous step and collects currency, email and password through ValidatableObject fields. On
 * Next it validates the fields, copies them into that object and sends it to the account service;
 * when the response carries a login, it saves the credentials and moves to the congratulations
 * screen. Prepare must run before Initialize, because Initialize reads _registrationData.Platform
 * to build the currency list and then creates the fields. On restore, ReloadFromBundle calls
 * Prepare itself and keeps the saved field values in _restoredData, which Initialize applies once
 * the fields exist and then clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Registration
{
    /// <summary>
    /// Generic argument is the registration payload type that MvvmCross passes to Prepare when
    /// navigating here.
    /// </summary>
    public class AccountInformationViewModel : BaseViewModel<Apps.Domain.API.Register>
    {
        #region Labels
        /// <summary>
        /// Gets the title label on toolbar.
        /// </summary>
        public string RegisterLabel
        {
            get
            {
                return StringExtensions.Localize("Register");
            }
        }
        /// <summary>
        /// Gets the account information title label.
        /// </summary>
        public string AccountInformationTitleLabel
        {
            get
            {
                return StringExtensions.Localize("AccountInformationTitle");
            }
        }
        /// <summary>
        /// Gets the email address label.
        /// </summary>
        public string EmailAddressLabel
        {
            get
            {
                return StringExtensions.Localize("EmailAddress");
            }
        }

        /// <summary>
        /// Gets the email repeat label.
        /// </summary>
        public string RepeatEmailAddressLabel
        {
            get
            {
                return StringExtensions.Localize("RepeatEmailAddress");
            }
        }
        /// <summary>
        /// Gets the password label.
        /// </summary>
        public string PasswordLabel
        {
            get
            {
                return StringExtensions.Localize("Password");
            }
        }
        /// <summary>
        /// Gets the repeat password label.
        /// </summary>
        public string RepeatPasswordLabel
        {
            get
            {
                return StringExtensions.Localize("RepeatPassword");
            }
        }
        /// <summary>
        /// Gets the next label.
        /// </summary>
        public string NextLabel
        {
            get
            {
                return StringExtensions.Localize("Next");
            }
        }
        /// <summary>
        /// Gets the previous label.
        /// </summary>
        public string PreviousLabel
        {
            get
            {
                return StringExtensions.Localize("Previous");
            }
        }
        /// <summary>
        /// Gets the "I agree with" label.
        /// </summary>
        public string IAgreeWithLabel
        {
            get
            {
                return StringExtensions.Localize("IAgreeWith");
            }
        }
        /// <summary>
        /// Gets the terms and conditions label.
        /// </summary>
        public string TermsAndConditionsLabel
        {
            get
            {
                return StringExtensions.Localize("TermsAndConditions");
            }
        }
        /// <summary>
        /// Gets the "I agree with the terms and conditions" label.
        /// </summary>
        public string IAgreeWithTermsAndConditionsLabel
        {
            get
            {
                return StringExtensions.Localize("IAgreeWithTermsAndConditions");
            }
        }
        /// <summary>
        /// Gets the terms and conditions url.
        /// </summary>
        public string TermsAndConditionUrl
        {
            get
            {
                // Comes from AppSettings rather than from localization, so the link is the same
                // whatever the UI language.
                return AppSettings.TermsConditionsUrl;
            }
        }

        /// <summary>
        /// Gets the currency label.
        /// </summary>
        public string CurrencyLabel
        {
            get
            {
                return StringExtensions.Localize("Currency");
            }
        }

        /// <summary>
        /// Gets the select label.
        /// </summary>
        public string SelectLabel
        {
            get
            {
                return StringExtensions.Localize("Select");
            }
        }
        #endregion

        #region Backing Fields

        /// <summary>
        /// Set only by Prepare. NextCommand writes Email, Password and Currency into it before
        /// sending, and SaveStateToBundle stores it as JSON under "parameter".
        /// </summary>
        private Apps.Domain.API.Register _registrationData;
        private ValidatableObject<string> _password;
        private ValidatableObject<string> _repeatPassword;
        private ValidatableObject<string> _email;
        private ValidatableObject<string> _repeatEmail;
        private ValidatableObject<string> _currency;
        private string _passwordStrength;
        private string _repeatPasswordStrength;
        private Color _passwordStrengthColor;
        private Color _repeatPasswordStrengthColor;
        private List<string> _currencies;
        private bool _termsAccepted;
        /// <summary>
        /// Kept in step with _termsAccepted: Prepare sets it false, ReloadFromBundle copies
        /// TermsAccepted into it, and CheckCommand flips both together.
        /// </summary>
        private bool _nextEnabled;
        /// <summary>
        /// False only when exactly one currency exists and has been preselected; NextCommand then
        /// skips Currency validation.
        /// </summary>
        private bool _showCurrency;
        /// <summary>
        /// Holds the bundle data between ReloadFromBundle and the end of Initialize; null at all
        /// other times.
        /// </summary>
        private IDictionary<string, string> _restoredData;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the currencies.
        /// </summary>
        public List<string> Currencies
        {
            get
            {
                return _currencies;
            }

            set
            {
                _currencies = value;
                RaisePropertyChanged(() => Currencies);
            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        public ValidatableObject<string> Currency
        {
            get
            {
                return _currency;
            }

            set
            {
                _currency = value;
                RaisePropertyChanged(() => Currency);
            }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public ValidatableObject<string> Email
        {
            get
            {
                return _email;
            }

            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        /// <summary>
        /// Gets or sets the email repeat.
        /// </summary>
        public ValidatableObject<string> RepeatEmail
        {
            get
            {
                return _repeatEmail;
            }

            set
            {
                _repeatEmail = value;
                RaisePropertyChanged(() => RepeatEmail);
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public ValidatableObject<string> Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// Gets or sets the repeat password.
        /// </summary>
        public ValidatableObject<string> RepeatPassword
        {
            get
            {
                return _repeatPassword;
            }

            set
            {
                _repeatPassword = value;
                RaisePropertyChanged(() => RepeatPassword);
            }
        }

        /// <summary>
        /// Gets or sets the strength of the password.
        /// </summary>
        public string PasswordStrength
        {
            get
            {
                return _passwordStrength;
            }

            set
            {
                _passwordStrength = value;
                RaisePropertyChanged(() => PasswordStrength);
            }
        }

        /// <summary>
        /// Gets or sets the strength of the repeated password.
        /// </summary>
        public string RepeatPasswordStrength
        {
            get
            {
                return _repeatPasswordStrength;
            }

            set
            {
                _repeatPasswordStrength = value;
                RaisePropertyChanged(() => RepeatPasswordStrength);
            }
        }

        /// <summary>
        /// Gets or sets the color of the password strength.
        /// </summary>
        public Color PasswordStrengthColor
        {
            get
            {
                return _passwordStrengthColor;
            }

            set
            {
                _passwordStrengthColor = value;
                RaisePropertyChanged(() => PasswordStrengthColor);
            }
        }

        /// <summary>
        /// Gets or sets the color of the repeated password strength.
        /// </summary>
        public Color RepeatPasswordStrengthColor
        {
            get
            {
                return _repeatPasswordStrengthColor;
            }

            set
            {
                _repeatPasswordStrengthColor = value;
                RaisePropertyChanged(() => RepeatPasswordStrengthColor);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the terms are accepted.
        /// </summary>
        public bool TermsAccepted
        {
            get
            {
                return _termsAccepted;
            }

            set
            {
                _termsAccepted = value;
                RaisePropertyChanged(() => TermsAccepted);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the next button is enabled.
        /// </summary>
        public bool NextEnabled
        {
            get
            {
                return _nextEnabled;
            }

            set
            {
                _nextEnabled = value;
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the show currency.
        /// </summary>
        public bool ShowCurrency
        {
            get
            {
                return _showCurrency;
            }

            set
            {
                _showCurrency = value;
                RaisePropertyChanged(() => ShowCurrency);
            }
        }
        #endregion

        /// <inheritdoc/>
        public override void Prepare(Apps.Domain.API.Register parameter)
        {
            _registrationData = parameter;
            // A fresh step starts with the terms unaccepted, so Next starts disabled;
            // ReloadFromBundle overrides this after calling Prepare.
            NextEnabled = false;
        }

        /// <inheritdoc/>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The bundle only holds strings, so the payload goes in as JSON. The keys written here
            // must match exactly the ones ReloadFromBundle and Initialize read back.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_registrationData);
            bundle.Data["TermsAccepted"] = TermsAccepted.ToString();
            // Reading .Value here needs Initialize to have created the ValidatableObject fields
            // first.
            bundle.Data["Currency"] = Currency.Value;
            bundle.Data["password"] = Password.Value;
            bundle.Data["repeatpassword"] = RepeatPassword.Value;
            bundle.Data["email"] = Email.Value;
            bundle.Data["repeatemail"] = RepeatEmail.Value;
        }

        /// <inheritdoc/>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Prepare runs first so _registrationData is restored before the field values. The
            // field values are kept and applied at the end of Initialize, once the
            // ValidatableObject fields exist.
            Prepare(JsonConvert.DeserializeObject<Apps.Domain.API.Register>(state.Data["parameter"]));
            // Parses the "True"/"False" text that TermsAccepted.ToString() wrote when the state
            // was saved.
            TermsAccepted = bool.Parse(state.Data["TermsAccepted"]);
            // Brings the Next button back to the state it had before, because CheckCommand always
            // toggles the two values together.
            NextEnabled = TermsAccepted;
            // The fields do not exist yet at this point, so the whole dictionary is kept for
            // Initialize to apply.
            _restoredData = state.Data;
        }

        /// <inheritdoc/>
        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();
            // The null-conditional and ?? give an empty list when CurrenciesLabelDetails is null.
            // For example, details holding only "EUR" give ["EUR"].
            Currencies = _registrationData.Platform.CurrenciesLabelDetails?.Select(x => x.Currency).ToList() ?? new List<string>();

            Currency = new ValidatableObject<string>
            {
                Validations =
                {
                   new IsNotNullOrEmptyRule<string>{ ValidationMessage = "SelectValue".Localize() }
                }
            };
            // With one currency it is preselected and the picker is hidden. With zero or several,
            // the picker is shown and the user has to choose; NextCommand then validates that
            // choice.
            if (Currencies.Count == 1)
            {
                Currency.Value = Currencies.First();
                ShowCurrency = false;
            }
            else
            {
                ShowCurrency = true;
            }

            Email = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>(),
                    new EmailRule(),
                }
            };

            // The rule receives the Email object itself, not its current text, so Email has to be
            // created before this line.
            RepeatEmail = new ValidatableObject<string>
            {
                Validations =
                {
                    new EqualToValidatableRule<string>(Email)
                    {
                        ValidationMessage = "EmailMismatch".Localize(),
                    },
                }
            };

            Password = new ValidatableObject<string>
            {
                OnValueChanged = s =>
                {
                    // Strength text only appears from 8 characters, the same limit as
                    // MinLengthRule(8). A 7-character entry clears the text, but
                    // PasswordStrengthColor keeps its last value.
                    if (string.IsNullOrEmpty(s) || s.Length < 8)
                    {
                        PasswordStrength = string.Empty;
                        return;
                    }

                    // PasswordHelper turns the string into a strength value, and that value is
                    // then mapped to a color and a text.
                    PasswordStrength strength = PasswordHelper.CheckPasswordStrength(s);
                    PasswordStrengthColor = PasswordHelper.GetStrengthColor(strength);
                    PasswordStrength = PasswordHelper.GetStrengthText(strength);
                },
                Validations =
                {
                   new IsNotNullOrEmptyRule<string>(),
                   new MinLengthRule<string>(8)
                   {
                       ValidationMessage = "PasswordSizeError".Localize(),
                   },
                }
            };

            // The only rule here is equality with Password, so a repeat that is empty or short
            // fails only through that comparison. Its strength display is computed separately from
            // Password's.
            RepeatPassword = new ValidatableObject<string>
            {
                OnValueChanged = s =>
                {
                    if (string.IsNullOrEmpty(s) || s.Length < 8)
                    {
                        RepeatPasswordStrength = string.Empty;
                        return;
                    }

                    PasswordStrength strength = PasswordHelper.CheckPasswordStrength(s);
                    RepeatPasswordStrengthColor = PasswordHelper.GetStrengthColor(strength);
                    RepeatPasswordStrength = PasswordHelper.GetStrengthText(strength);
                },
                Validations =
                {
                    new EqualToValidatableRule<string>(Password)
                    {
                        ValidationMessage = "PasswordMismatch".Localize(),
                    },
                }
            };

            // Applied only after every field has been created, so the Value setters have a target.
            // Clearing _restoredData stops a later Initialize from overwriting new input with the
            // saved values.
            if (_restoredData != null)
            {
                Currency.Value = _restoredData["Currency"];
                Password.Value = _restoredData["password"];
                RepeatPassword.Value = _restoredData["repeatpassword"];
                Email.Value = _restoredData["email"];
                RepeatEmail.Value = _restoredData["repeatemail"];
                _restoredData = null;
            }
        }

        #region Commands

        /// <summary>
        /// Gets the currency click command.
        /// </summary>
        public IMvxCommand CurrencyClickCommand
        {
            get
            {
                // The getter builds a new command each time it is read; the command holds no state
                // of its own.
                return new MvxCommand(() =>
                {
                    // The picker lists _currencies with the current Currency value preselected,
                    // and the chosen item is cast back to string.
                    DialogService.ShowPickerDialog(_currencies, val =>
                    {
                        Currency.Value = (string)val;
                    }, Currency.Value, null);
                });
            }
        }

        public IMvxCommand NextCommand
        {
            get
            {
                return new MvxCommand(async () =>
                 {
                     // The non-short-circuit | runs every Validate call, so each field gets its
                     // error state even after the first failure; || would leave later fields
                     // unchecked. Currency is validated only while its picker is shown.
                     if ((ShowCurrency && !Currency.Validate())
                         | !Email.Validate()
                         | !RepeatEmail.Validate()
                         | !Password.Validate()
                         | !RepeatPassword.Validate())
                     {
                         DialogService.Alert("FieldInvalid".Localize());
                         return;
                     }

                     // Terms are checked after the fields, so field errors are reported first.
                     if (!TermsAccepted)
                     {
                         DialogService.Alert("AcceptTheTermsToContinue".Localize());
                         return;
                     }

                     // The server call runs inside SyterelNotifyTask.Create, with
                     // HandleExceptionAsync passed as the handler for failures; the result is
                     // assigned to TaskNotifier.
                     TaskNotifier = SyterelNotifyTask.Create(async () =>
                     {
                         // Only the primary values go into the payload; RepeatEmail and
                         // RepeatPassword serve only for validation.
                         _registrationData.Email = Email.Value;
                         _registrationData.Password = Password.Value;
                         _registrationData.Currency = Currency.Value;
                         Apps.Domain.API.Responses.LoginResponse loginResponse = await AccountService.RegistrationAccountInfoAsync(_registrationData);
                         // If LoggedIn is null, nothing more happens here: the user stays on this
                         // screen and this code shows no message.
                         if (loginResponse.LoggedIn != null)
                         {
                             // RepeatPassword.Value equals Password.Value at this point, since
                             // validation passed. Expiry is local now plus 20 hours, stored as
                             // ticks.
                             await LocalStorage.SetSecureAsync(Keys.SavedAccount, new SavedAccount
                             {
                                 Password = RepeatPassword.Value,
                                 Username = Email.Value,
                                 ApiToken = loginResponse.LoggedIn.Token,
                                 RememberMe = true,
                                 ExpirationTimeStamp = DateTime.Now.AddHours(20).Ticks
                             });

                             // Navigation waits until the secure-storage write has completed.
                             await NavigateAsync<CongratulationsViewModel>();
                         }

                     }, HandleExceptionAsync);
                 });
            }
        }

        public IMvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() =>
                 {
                     // Back uses the base class's CloseCommand, so it leaves this step without
                     // changing the registration data.
                     CloseCommand.Execute();
                 });
            }
        }

        public IMvxCommand CheckCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Both values are flipped rather than set from each other, so they stay equal
                    // only because every entry point (Prepare, ReloadFromBundle) starts them
                    // equal.
                    TermsAccepted = !TermsAccepted;
                    NextEnabled = !NextEnabled;
                });
            }
        }
        #endregion

        /// <inheritdoc/>
        public override IList<MenuItem> GetMenuItems()
        {
            // One Close item, bound to CloseStackCommand and placed on the left on iOS.
            return new List<MenuItem>()
            {
               new MenuItem
               {
                        Command = CloseStackCommand,
                        TranslationKey = "Close",
                        Icon = MenuItemIcon.Close,
                        IOSPosition = IOSPosition.Left,
                        AccessibilityIdentifier = "Nav_Btn_Close",
                }
            };
        }

        /// <inheritdoc/>
        public override string GetTitle()
        {
            // Same title key as CongratulationsViewModel, so both steps of this flow share one
            // toolbar title.
            return "RegisterTitle".Localize();
        }
    }
}
