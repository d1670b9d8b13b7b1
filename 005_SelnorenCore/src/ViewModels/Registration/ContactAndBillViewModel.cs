/*
 * Collects a person's salutation, name, postal address and country, plus a payment method, for one
 * registration step, and passes them on inside a Register object. Prepare supplies the Register
 * built by earlier steps. Initialize loads the platform in a notifier task, uses its allowed
 * payment options to decide which choices are shown and preselected, and rebuilds every input with
 * its validation rules. The setters of the three payment flags keep those flags mutually exclusive
 * and also show or hide the IBAN and BIC inputs. NextCommand validates the inputs, copies them
 * into the Register and navigates to the account step. SaveStateToBundle and ReloadFromBundle
 * store and restore the Register, both picker choices and the payment flags, and the restore flag
 * tells Initialize's task and ViewCreated to leave the restored flags alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Interfaces;
using Selnoren.Core.Validation.Rules;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using SinKien.IBAN4Net;

namespace Selnoren.Core.ViewModels.Registration
{
    public class ContactAndBillViewModel : BaseViewModel<Register>
    {
        /// <summary>
        /// Prepare replaces this whole object, so the empty Register only stays in use if Prepare
        /// is never called. NextCommand writes into whichever instance is current and passes that
        /// same instance on.
        /// </summary>
        Register _registrationData = new Register();
        /// <summary>
        /// Null until the notifier task in Initialize completes, which is why ViewCreated and
        /// NextCommand both check it for null before reading it.
        /// </summary>
        PlatformObject _platform;

        /// <summary>
        /// These starting objects carry no rules. Initialize replaces all ten inputs through their
        /// property setters, so the validation rules exist only after Initialize has run.
        /// </summary>
        ValidatableObject<string> _firstName = new ValidatableObject<string>();
        ValidatableObject<string> _lastName = new ValidatableObject<string>();
        ValidatableObject<string> _address = new ValidatableObject<string>();
        ValidatableObject<string> _address2 = new ValidatableObject<string>();
        ValidatableObject<string> _city = new ValidatableObject<string>();
        ValidatableObject<string> _zipCode = new ValidatableObject<string>();
        ValidatableObject<Country> _country = new ValidatableObject<Country>();
        ValidatableObject<Salutation> _salutation = new ValidatableObject<Salutation>();
        ValidatableObject<string> _iban = new ValidatableObject<string>();
        ValidatableObject<string> _bic = new ValidatableObject<string>();

        /// <summary>
        /// Picker sources filled in Initialize and read by CountryClickCommand and
        /// SalutationClickCommand.
        /// </summary>
        List<Country> _countries;
        List<Salutation> _salutations;

        /// <summary>
        /// Each label is looked up again on every read; no text is cached.
        /// </summary>
        public string ContactAndBillTitleLabel => "ContactAndBillTitle".Localize();
        public string SalutationLabel => "Salutation".Localize();
        public string FirstNameLabel => "FirstName".Localize();
        public string LastNameLabel => "LastName".Localize();
        /// <summary>
        /// Both address lines use the same localized key and differ only by the appended " 1" or "
        /// 2".
        /// </summary>
        public string AddressLabel => "AddressLine".Localize() + " 1";
        public string Address2Label => "AddressLine".Localize() + " 2";
        public string ZipCodeLabel => "ZipCode".Localize();
        public string CityLabel => "City".Localize();
        public string CountryLabel => "Country".Localize();
        public string PayByLabel => "PayBy".Localize();
        public string DebitLabel => "Debit".Localize();
        public string InvoiceAfterLabel => "InvoiceAfter".Localize();
        public string NextLabel => "Next".Localize();
        public string PrepaidLabel => "TitleSaldo".Localize();
        public string SelectLabel => "Select".Localize();
        public string IBANLabel => "Iban".Localize();
        public string BicLabel => "Bic".Localize();

        /// <summary>
        /// The setters raise a change notification when the whole input object is replaced, and
        /// that is how bindings pick up the new objects built in Initialize.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged(() => FirstName);
            }
        }

        public ValidatableObject<string> LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                RaisePropertyChanged(() => LastName);
            }
        }

        public ValidatableObject<string> Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        public ValidatableObject<string> Address2
        {
            get { return _address2; }
            set
            {
                _address2 = value;
                RaisePropertyChanged(() => Address2);
            }
        }

        public ValidatableObject<string> City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public ValidatableObject<string> ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                RaisePropertyChanged(() => ZipCode);
            }
        }

        public ValidatableObject<Country> Country
        {
            get { return _country; }
            set
            {
                _country = value;
                RaisePropertyChanged(() => Country);
            }
        }

        public ValidatableObject<Salutation> Salutation
        {
            get { return _salutation; }
            set
            {
                _salutation = value;
                RaisePropertyChanged(() => Salutation);
            }
        }

        public ValidatableObject<string> IBAN
        {
            get { return _iban; }
            set
            {
                _iban = value;
                RaisePropertyChanged(() => IBAN);
            }
        }

        public ValidatableObject<string> BIC
        {
            get { return _bic; }
            set
            {
                _bic = value;
                RaisePropertyChanged(() => BIC);
            }
        }

        /// <summary>
        /// Set only by ReloadFromBundle. When it is true, Initialize's task and ViewCreated skip
        /// their default visibility and selection, so the restored flags stay in place.
        /// </summary>
        bool _restoreFromBundle;

        bool _isPrepaidHidden;
        public bool IsPrepaidHidden
        {
            get { return _isPrepaidHidden; }
            set
            {
                _isPrepaidHidden = value;
                RaisePropertyChanged(() => IsPrepaidHidden);
            }
        }

        bool _isPrepaidSelected;
        public bool IsPrepaidSelected
        {
            get { return _isPrepaidSelected; }
            set
            {
                _isPrepaidSelected = value;
                // Selecting prepaid hides both bank inputs and clears the other two choices.
                // Assigning false changes only this flag, so clearing one choice never selects
                // another.
                if (value) { IsIbanHidden = IsBicHidden = true; IsDirectDebitSelected = IsPostPaidSelected = false; }
                RaisePropertyChanged(() => IsPrepaidSelected);
            }
        }

        bool _isDirectDebitSelected;
        public bool IsDirectDebitSelected
        {
            get { return _isDirectDebitSelected; }
            set
            {
                _isDirectDebitSelected = value;
                // Selecting debit shows the IBAN input but leaves IsBicHidden as it was; the IBAN
                // change handler decides later whether BIC is shown.
                if (value) { IsPostPaidSelected = IsIbanHidden = false; IsPrepaidSelected = false; }
                RaisePropertyChanged(() => IsDirectDebitSelected);
            }
        }

        bool _isPostPaidSelected;
        public bool IsPostPaidSelected
        {
            get { return _isPostPaidSelected; }
            set
            {
                _isPostPaidSelected = value;
                // Selecting postpaid clears the other two choices and hides both bank inputs, as
                // prepaid does.
                if (value) { IsPrepaidSelected = IsDirectDebitSelected = false; IsBicHidden = IsIbanHidden = true; }
                RaisePropertyChanged(() => IsPostPaidSelected);
            }
        }

        /// <summary>
        /// Not saved to the bundle. After a restore it follows from the selection setters:
        /// selecting debit clears it, and selecting prepaid or postpaid sets it.
        /// </summary>
        bool _isIbanHidden;
        public bool IsIbanHidden
        {
            get { return _isIbanHidden; }
            set
            {
                _isIbanHidden = value;
                RaisePropertyChanged(() => IsIbanHidden);
            }
        }

        bool _isBicHidden;
        public bool IsBicHidden
        {
            get { return _isBicHidden; }
            set
            {
                _isBicHidden = value;
                RaisePropertyChanged(() => IsBicHidden);
            }
        }

        bool _isDirectDebitHidden;
        public bool IsDirectDebitHidden
        {
            get { return _isDirectDebitHidden; }
            set
            {
                _isDirectDebitHidden = value;
                RaisePropertyChanged(() => IsDirectDebitHidden);
            }
        }

        bool _isPostPaidHidden;
        public bool IsPostPaidHidden
        {
            get { return _isPostPaidHidden; }
            set
            {
                _isPostPaidHidden = value;
                RaisePropertyChanged(() => IsPostPaidHidden);
            }
        }

        /// <summary>
        /// Given a fixed value in ViewCreated unless the screen is being restored; no other code
        /// here changes it.
        /// </summary>
        float _hTopConstantNxtButton;
        public float HTopConstantNxtButton
        {
            get { return _hTopConstantNxtButton; }
            set
            {
                _hTopConstantNxtButton = value;
                RaisePropertyChanged(() => HTopConstantNxtButton);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The platform fetch and the option setup run inside the notifier task. If the task
            // fails, the error handler falls back to selecting direct debit and then reports the
            // exception.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _platform = await PlatformService.GetPlatformAsync();
                // The platform is attached to the Register even when restoring, which is why this
                // assignment comes before the early return.
                _registrationData.Platform = _platform;

                if (_restoreFromBundle)
                    return;

                // Customize selection based on the platform settings
                IsPrepaidHidden = !_platform.AccountPrepaidAllowed;
                IsDirectDebitHidden = !_platform.DirectDebitAllowed;
                IsPostPaidHidden = !_platform.PostPaidAllowed;
                // Prepaid wins whenever it is allowed, and debit or postpaid are preselected only
                // when each is the single allowed option. For example, if debit and postpaid are
                // allowed but prepaid is not, both conditions fail, nothing is selected, and
                // NextCommand refuses to continue until the user picks one. Because these setters
                // cascade only on true, the later false assignments don't undo a prepaid
                // selection.
                IsPrepaidSelected = _platform.AccountPrepaidAllowed;
                IsDirectDebitSelected = _platform.DirectDebitAllowed && !_platform.AccountPrepaidAllowed && !_platform.PostPaidAllowed;
                IsPostPaidSelected = _platform.PostPaidAllowed && !_platform.AccountPrepaidAllowed && !_platform.DirectDebitAllowed;
            }, exception =>
            {
                // Selecting debit here also makes the IBAN input visible, but the three Is…Hidden
                // option flags keep whatever values they already held.
                IsDirectDebitSelected = true;
                HandleExceptionAsync(exception);
            });

            _salutations = LocalizationHelper.GetSalutations();
            _countries = LocalizationHelper.GetCountryList(false);
            
            // Required text inputs get a non-empty rule, and NextCommand calls Validate on each of
            // them.
            FirstName = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };

            LastName = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };

            Address = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };

            Address2 = new ValidatableObject<string>();

            City = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };

            ZipCode = new ValidatableObject<string>
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };

            Country = new ValidatableObject<Country>
            {
                Value = _country.Value,
                Validations =
                {
                    new IsNotNullOrEmptyRule<Country>
                    {
                        // The picker inputs use the localized select prompt as their message.
                        ValidationMessage = "SelectValue".Localize()
                    }
                }
            };

            Salutation = new ValidatableObject<Salutation>
            {
                Value = _salutation.Value,
                Validations =
                {
                    new IsNotNullOrEmptyRule<Salutation>
                    {
                        ValidationMessage = "SelectValue".Localize()
                    }
                }
            };

            IBAN = new ValidatableObject<string>
            {
                OnValueChanged = iban =>
                {
                    try
                    {
                        // throws exception if invalid
                        var ibanNet = Iban.CreateInstance(iban.ToUpperInvariant());

                        // get bank code from iban
                        var bankBic = ibanNet.GetBankCode();
                        BIC.Value = IbanUtil.GetBic(ibanNet.GetBankCode());
                        // IBAN is marked valid as soon as parsing and the bank code lookup
                        // succeed, before the country branch below adjusts BIC.
                        IBAN.SetValid();

                        // if IBAN belongs to Netherlands
                        if (ibanNet.GetCountryCode().Equals(CountryCode.GetCountryCode("NL")))
                        {
                            // get the bic
                            var bic = IbanUtil.GetBic(bankBic);
                            if (!string.IsNullOrEmpty(bic))
                            {
                                // set bic, hide bic field and bic error text
                                BIC.Value = bic.ToUpper();
                                IsBicHidden = true;
                            }
                            else
                            {
                                // set bic string empty and show bic field and bic error text
                                BIC.Value = string.Empty;
                                IsBicHidden = false;
                            }
                        }
                        // if iban doesnt belong to Netherlands
                        else
                        {
                            // set bic string empty and show bic field and bic error text
                            BIC.Value = string.Empty;
                            IsBicHidden = false;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception in the block ends here, including one raised by the BIC
                        // lookups.
                        IBAN.SetError("IBANInvalid".Localize());
                    }
                },

                Validations =
                {
                    new IsNotNullOrEmptyRule<string>(),
                    new IbanValidator()
                }
            };

            BIC = new ValidatableObject<string>
            {
                OnValueChanged = bic =>
                {
                    try
                    {
                        BicUtils.ValidateBIC(bic.ToUpperInvariant());
                        BIC.SetValid();
                    }
                    catch (Exception)
                    {
                        BIC.SetError("BICInvalid".Localize());
                    }
                },
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>(),
                    new BicValidator()
                }
            };
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // A restored screen keeps its saved flags, so none of the defaults below are applied.
            if (_restoreFromBundle)
                return;

            // Everything starts hidden until Initialize's background task reveals the options the
            // platform allows, unless it has already done so. A restored screen keeps its saved flags instead.
            IsBicHidden = true;
            // The IBAN input is visible here only if debit is already selected, for example
            // because Initialize's task or its error handler ran first.
            IsIbanHidden = !IsDirectDebitSelected;
            if (_platform == null)
                IsPrepaidHidden = IsDirectDebitHidden = IsPostPaidHidden = true;
            // Skipped when restoring, so in that case the property keeps its field default.
            HTopConstantNxtButton = 20;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Only the Register, the two picker choices and the six option flags are saved; typed
            // names, address and bank fields are not. The flags are written with bool.ToString,
            // which bool.Parse reads back in ReloadFromBundle.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_registrationData);
            bundle.Data["SelectedSalutation"] = JsonConvert.SerializeObject(Salutation.Value);
            bundle.Data["SelectedCountry"] = JsonConvert.SerializeObject(Country.Value);
            bundle.Data["IsPrepaidHidden"] = IsPrepaidHidden.ToString();
            bundle.Data["IsDirectDebitHidden"] = IsDirectDebitHidden.ToString();
            bundle.Data["IsPostPaidHidden"] = IsPostPaidHidden.ToString();
            bundle.Data["IsPrepaidSelected"] = IsPrepaidSelected.ToString();
            bundle.Data["IsDirectDebitSelected"] = IsDirectDebitSelected.ToString();
            bundle.Data["IsPostPaidSelected"] = IsPostPaidSelected.ToString();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Goes through Prepare, so the restored Register replaces the current one just as it
            // does on normal entry.
            Prepare(JsonConvert.DeserializeObject<Register>(state.Data["parameter"]));
            // Assigns to the current input objects; the rebuild in Initialize carries these values
            // over.
            Salutation.Value = JsonConvert.DeserializeObject<Salutation>(state.Data["SelectedSalutation"]);
            Country.Value = JsonConvert.DeserializeObject<Country>(state.Data["SelectedCountry"]);

            IsPrepaidHidden = bool.Parse(state.Data["IsPrepaidHidden"]);
            IsDirectDebitHidden = bool.Parse(state.Data["IsDirectDebitHidden"]);
            IsPostPaidHidden = bool.Parse(state.Data["IsPostPaidHidden"]);

            // The selection flags are restored after the visibility flags. The setters never leave
            // more than one choice true, so at most one was saved as true, and its setter clears
            // the others and sets the bank input visibility no matter the order.
            IsPrepaidSelected = bool.Parse(state.Data["IsPrepaidSelected"]);
            IsDirectDebitSelected = bool.Parse(state.Data["IsDirectDebitSelected"]);
            IsPostPaidSelected = bool.Parse(state.Data["IsPostPaidSelected"]);

            // Read by Initialize's task and ViewCreated, which skip their defaults once it is set.
            _restoreFromBundle = true;
        }

        public override void Prepare(Register parameter)
        {
            // The Register is kept as the object passed in; NextCommand fills it and hands it on.
            _registrationData = parameter;
        }

        /// <summary>
        /// Each of these command properties creates a new command object every time it is read.
        /// </summary>
        public IMvxCommand InvoiceAfterCommand => new MvxCommand(() =>
        {
            IsPostPaidSelected = true;
        });

        public IMvxCommand DirectlyCommand => new MvxCommand(() =>
        {
            IsDirectDebitSelected = true;
        });

        public IMvxCommand PrepaidCommand => new MvxCommand(() =>
        {
            IsPrepaidSelected = true;
        });

        public IMvxCommand NextCommand => new MvxCommand(async () =>
        {
            // All seven required fields are validated up front and their results stored, so every
            // field updates its own error state rather than stopping at the first failure.
            var salutationValid = Salutation.Validate();

            var firstNameValid = FirstName.Validate();
            var lastNameValid = LastName.Validate();
            var addressValid = Address.Validate();
            var zipCodeValid = ZipCode.Validate();
            var cityValid = City.Validate();
            var countryValid = Country.Validate();

            if (!salutationValid | !firstNameValid | !lastNameValid | !addressValid | !zipCodeValid | !cityValid | !countryValid)
            {
                DialogService.Alert("FieldInvalid".Localize());
                return;
            }

            if (IsDirectDebitSelected)
            {
                // Because of the short-circuit, BIC is validated only when IBAN passes.
                if (!IBAN.Validate() || !BIC.Validate())
                {
                    DialogService.Alert("PayMethod".Localize() + " " + "FieldInvalid".Localize());
                    return;
                }
            }

            // Reached when no option was preselected and the user chose none, for example when
            // debit and postpaid are allowed but prepaid is not.
            if (!IsDirectDebitSelected && !IsPrepaidSelected && !IsPostPaidSelected)
            {
                DialogService.Alert("PayMethod".Localize() + " " + "FieldInvalid".Localize());
                return;
            }

            _registrationData.FirstName = FirstName.Value;
            _registrationData.LastName = LastName.Value;
            // Gender takes the Value of the chosen Salutation, and Country stores only its
            // CountryCode.
            _registrationData.Gender = Salutation.Value.Value;
            _registrationData.Address = Address.Value;
            _registrationData.Address2 = Address2.Value;
            _registrationData.ZipCode = ZipCode.Value;
            _registrationData.City = City.Value;
            _registrationData.Country = Country.Value.CountryCode;
            // The terms version is copied from the platform once it has loaded.
            if (_platform != null)
                _registrationData.TcVersion = _platform.TcVersion;

            if (IsDirectDebitSelected)
            {
                _registrationData.Iban = IBAN.Value;
                _registrationData.Bic = BIC.Value;
                // The debit path stores the bank details and sets AutoCollection, and it leaves
                // Prepaid untouched.
                _registrationData.AutoCollection = true;
            }
            else if (IsPrepaidSelected || IsPostPaidSelected)
            {
                // Bank details are cleared, and Prepaid is true only for prepaid; for postpaid it
                // becomes false. AutoCollection keeps whatever value the Register already had.
                _registrationData.Iban = string.Empty;
                _registrationData.Bic = string.Empty;
                _registrationData.Prepaid = IsPrepaidSelected;
            }
            
            // Passes the same Register instance on, so later steps add to the data collected here.
            await NavigateAsync<AccountInformationViewModel, Register>(_registrationData);
        });

        public IMvxCommand CountryClickCommand => new MvxCommand(() =>
        {
            // The picker opens on the current country and shows CountryName. A null pick, or one
            // whose name contains "--", is ignored and the previous country stays.
            DialogService.ShowPickerDialog(_countries, (val) =>
            {
                var country = (Country)val;
                if (country == null || country.CountryName.Contains("--"))
                    return;

                Country.Value = country;
            }, Country.Value, "CountryName");
        });

        public IMvxCommand SalutationClickCommand => new MvxCommand(() =>
        {
            // Unlike the country picker, any pick is cast and assigned without filtering, and the
            // list is displayed by the Name property.
            DialogService.ShowPickerDialog(_salutations, salutation => Salutation.Value = (Salutation)salutation, Salutation.Value, nameof(Models.Salutation.Name));
        });

        public override IList<MenuItem> GetMenuItems()
        {
            // The only menu item is a Close entry bound to CloseStackCommand.
            return new List<MenuItem> { new MenuItem { Command = CloseStackCommand, TranslationKey = "Close", Icon = MenuItemIcon.Close, IOSPosition = IOSPosition.Left, AccessibilityIdentifier = "Nav_Btn_Close" } };
        }

        public override string GetTitle()
        {
            // The title uses the RegisterTitle key, not ContactAndBillTitleLabel.
            return "RegisterTitle".Localize();
        }
    }
}
