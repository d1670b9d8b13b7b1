/*
 * Lets the user edit the salutation, name and postal address of an Account received through
 * navigation, then sends the edited account to the account service. Prepare stores the account,
 * and the bundle overrides store it as JSON so ReloadFromBundle can rebuild it. Initialize then
 * loads the country and salutation lists and wraps each current field value in a ValidatableObject
 * with its rules, so Initialize must run after Prepare. The two picker commands replace the
 * selected Country or Salutation. SaveCommand validates the fields, copies the values onto the
 * account, awaits UpdateAccountAsync and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Plugin.Multilingual;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class EditPersonalDetailsViewModel : BaseViewModel<Account>
    {
        #region Private variables

        /// <summary>
        /// Holds the Account passed to Prepare, or a new instance deserialized from the bundle.
        /// SaveCommand writes the edited values directly onto this object before sending it.
        /// </summary>
        private Account _account;

        /// <summary>
        /// Each wrapper pairs a field's current value with its validation rules. Initialize fills
        /// them all, and SaveCommand reads them back.
        /// </summary>
        private ValidatableObject<string> _firstName;
        private ValidatableObject<string> _lastName;
        private ValidatableObject<string> _address;
        private ValidatableObject<string> _address2;
        private ValidatableObject<string> _city;
        private ValidatableObject<string> _zipCode;
        private ValidatableObject<Country> _country;
        private ValidatableObject<Salutation> _salutation;

        /// <summary>
        /// Initialize loads these lists. They are used both to match the account's stored codes and
        /// as the picker sources.
        /// </summary>
        private List<Country> _countries;
        private List<Salutation> _salutations;

        #endregion

        #region Parameters

        public override void Prepare(Account parameter)
        {
            _account = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // The "parameter" key must match the one read in ReloadFromBundle.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_account);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            // Restores _account through Prepare, so Initialize finds it exactly as it would after
            // normal navigation.
            Prepare(JsonConvert.DeserializeObject<Account>(state.Data["parameter"]));
        }

        #endregion
        
        #region Life cycle

        public override async Task Initialize()
        {
            await base.Initialize();

            _salutations = LocalizationHelper.GetSalutations();

            // The list has to exist before the Country field is built, because that field's
            // initial value is looked up in it.
            _countries = LocalizationHelper.GetCountryList(false);

            FirstName = new ValidatableObject<string>
            {
                Value = _account.FirstName,
                Validations = { new IsNotNullOrEmptyRule<string>() }
            };

            LastName = new ValidatableObject<string>
            {
                Value = _account.LastName,
                Validations = { new IsNotNullOrEmptyRule<string>() }
            };

            Address = new ValidatableObject<string>
            {
                Value = _account.Street,
                Validations = { new IsNotNullOrEmptyRule<string>() }
            };

            // Address2 gets no validation rule, so an empty second address line still lets
            // SaveCommand continue.
            Address2 = new ValidatableObject<string>
            {
                Value = _account.Street2
            };

            City = new ValidatableObject<string>
            {
                Value = _account.City,
                Validations = { new IsNotNullOrEmptyRule<string>() }
            };

            ZipCode = new ValidatableObject<string>
            {
                Value = _account.Zip,
                Validations = { new IsNotNullOrEmptyRule<string>() }
            };

            // The account stores only a country code, matched case-insensitively, so "nl" selects
            // the entry whose CountryCode is "NL". If nothing matches, or the account has no
            // country, Value stays null until the user picks one.
            Country = new ValidatableObject<Country>
            {
                Value = _countries.FirstOrDefault(x => x.CountryCode.Equals(_account.Country, StringComparison.OrdinalIgnoreCase)),
                Validations = { new IsNotNullOrEmptyRule<Country> { ValidationMessage = "SelectValue".Localize() } }
            };

            // Matches the salutation the same way: the entry's Value is compared
            // case-insensitively with the account's Salutations string.
            Salutation = new ValidatableObject<Salutation>
            {
                Value = _salutations.FirstOrDefault(x => x.Value.Equals(_account.Salutations, StringComparison.OrdinalIgnoreCase)),
                Validations = { new IsNotNullOrEmptyRule<Salutation> { ValidationMessage = "SelectValue".Localize() } }
            };
        }

        #endregion

        #region Labels

        public string SaveLabel => "Save".Localize();

        public string FirstNameLabel => "FirstName".Localize();

        public string LastNameLabel => "LastName".Localize();

        /// <summary>
        /// Both address labels share one translation key and differ only by the appended " 1" or "
        /// 2".
        /// </summary>
        public string AddressLabel => "AddressLine".Localize() + " 1";

        public string Address2Label => "AddressLine".Localize() + " 2";

        public string CityLabel => "City".Localize();

        public string ZipCodeLabel => "ZipCode".Localize();

        public string SalutationLabel => "Salutation".Localize();

        public string CountryLabel => "Country".Localize();

        #endregion

        #region Bindable Properties
        /// <summary>
        /// Initialize replaces the whole wrapper, so each setter raises PropertyChanged to make
        /// bound views pick up the new object.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set
            {
                _firstName = value;
                RaisePropertyChanged(() => FirstName);
            }
        }

        public ValidatableObject<string> LastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                RaisePropertyChanged(() => LastName);
            }
        }

        public ValidatableObject<string> Address
        {
            get => _address;
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }
        public ValidatableObject<string> Address2
        {
            get => _address2;
            set
            {
                _address2 = value;
                RaisePropertyChanged(() => Address2);
            }
        }

        public ValidatableObject<string> City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public ValidatableObject<string> ZipCode
        {
            get => _zipCode;
            set
            {
                _zipCode = value;
                RaisePropertyChanged(() => ZipCode);
            }
        }

        public ValidatableObject<Country> Country
        {
            get => _country;
            set
            {
                _country = value;
                RaisePropertyChanged(() => Country);
            }
        }

        public ValidatableObject<Salutation> Salutation
        {
            get => _salutation;
            set
            {
                _salutation = value;
                RaisePropertyChanged(() => Salutation);
            }
        }

        #endregion

        #region Bindable Commands

        /// <summary>
        /// The work runs through TaskNotifier, and exceptions go to HandleExceptionAsync. The
        /// expression-bodied property builds a new MvxCommand on each read.
        /// </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() => TaskNotifier = SyterelNotifyTask.Create(async () =>
        {
            // Uses the non-short-circuit | so every Validate call runs and each invalid field
            // updates its own state at once. With || it would stop at the first failure. Address2
            // is not checked.
            if (!Salutation.Validate()| 
                !FirstName.Validate() |
                !LastName.Validate() | 
                !Address.Validate() | 
                !ZipCode.Validate() | 
                !City.Validate() | 
                !Country.Validate())
            {
                DialogService.Alert("FieldInvalid".Localize());

                return;
            }

            // The account is changed in place before the update call. If UpdateAccountAsync
            // throws, _account keeps the edited values and CloseAsync is not reached.
            _account.Country = Country.Value.CountryCode;
            _account.Salutations = Salutation.Value.Value;
            _account.FirstName = FirstName.Value;
            _account.LastName = LastName.Value;
            _account.Street = Address.Value;
            _account.Street2 = Address2.Value;
            _account.Zip = ZipCode.Value;
            _account.City = City.Value;

            await AccountService.UpdateAccountAsync(_account);

            await CloseAsync();

        }, HandleExceptionAsync));

        /// <summary>
        /// The picker receives the country list, the current selection and "CountryName" as the
        /// display member, and returns the choice as an object. A null choice, or an entry whose
        /// name contains "--", leaves the current country unchanged.
        /// </summary>
        public IMvxCommand CountryClickCommand => new MvxCommand(() => DialogService.ShowPickerDialog(_countries, val =>
        {
            var lang = (Country)val;

            if (lang == null || lang.CountryName.Contains("--"))
                return;

            Country.Value = lang;
        }, Country.Value, "CountryName"));

        /// <summary>
        /// Unlike the country picker, the result is cast and assigned without any filtering.
        /// </summary>
        public IMvxCommand SalutationClickCommand => new MvxCommand(() => DialogService.ShowPickerDialog(_salutations, salutation =>
        {
            Salutation.Value = (Salutation)salutation;
        }, Salutation.Value, "Name"));

        #endregion

        /// <summary>
        /// Returns a single back item wired to CloseCommand.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }
        public override string GetTitle() => "AccountInfo".Localize();
    }
}
