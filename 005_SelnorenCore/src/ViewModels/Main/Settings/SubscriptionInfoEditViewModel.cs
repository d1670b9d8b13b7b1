/*
 * Edits a subscription's phone numbers and email address in a single list section. Prepare stores
 * the incoming subscription. Initialize then builds two validatable email fields and the rows: one
 * per existing phone number, an add-phone row, a spacer, two email inputs and a save button. Every
 * phone command copies Sections[0].Items, changes the copy and assigns it back, so the phone rows
 * must stay at the front of that first section. Saving checks the rows and emails, writes the
 * formatted numbers and email into the stored subscription, sends it through AccountService and
 * closes. The subscription is also kept in the state bundle as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Enums;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.Settings
{

    public class SubscriptionInfoEditViewModel : BaseViewModel<Subscription>
    {
        private Subscription _subscription;
        private List<Section> _sections;
        private List<Models.Country> _countryList;
        private ValidatableObject<string> _email;
        private ValidatableObject<string> _repeatEmail;

        /// <summary>
        /// Removes the given row from a copy of the items. When exactly one phone row is left, its
        /// delete button is hidden, so deleting one of two rows leaves a single row with no delete.
        /// Any exception is only written to the console.
        /// </summary>
        private IMvxCommand<PhoneNumberEditRowModel> DeletePhoneRowCommand => new MvxCommand<PhoneNumberEditRowModel>(async s =>
        {
            try
            {
                var items = Sections[0].Items.ToList();
                items.Remove(s);

                if (items.Where(x => x.GetType() == (typeof(PhoneNumberEditRowModel))).Count() == 1)
                {
                    var lastIndex = items.FindLastIndex(x => x.GetType() == (typeof(PhoneNumberEditRowModel)));
                    var result = items[lastIndex] as PhoneNumberEditRowModel;
                    if (result != null)
                    {
                        result.ShowDelete = false;
                    }
                }
                Sections[0].Items = items;
                await RaisePropertyChanged(nameof(Sections));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        });

        /// <summary>
        /// Rejects a row with no country or an empty number, then accepts only digits. "0701234567"
        /// passes, while "+46 70" or "070-123" gets the same alert. A passing row is handed to the
        /// phone validation screen.
        /// </summary>
        private IMvxCommand<PhoneNumberEditRowModel> ValidatePhoneCommand => new MvxCommand<PhoneNumberEditRowModel>(async s =>
        {
            if (s.SelectedCountry == null || string.IsNullOrEmpty(s.Number))
            {
                DialogService.Alert("FieldInvalid".Localize());
                return;
            }

            if(!Regex.Match(s.Number, @"^([0-9]{1,})$").Success)
            {
                DialogService.Alert("FieldInvalid".Localize());
                return;
            }

            await NavigateAsync<ValidatePhoneNumberViewModel, PhoneNumberEditRowModel, PhoneNumberEditRowModel>(s);
        });

        /// <summary>
        /// Inserts a new empty phone row right after the last phone row, or at index 0 when there
        /// is none. Because the insert lands at lastIndex + 1, items[lastIndex] is still the
        /// previous last phone row. That row is made to show its delete button, since at least two
        /// phone rows now exist.
        /// </summary>
        private IMvxCommand AddRowCommand => new MvxCommand(async () =>
        {
            var items = Sections[0].Items.ToList();
            var lastIndex = items.FindLastIndex(x => x.GetType() == (typeof(PhoneNumberEditRowModel)));
            items.Insert(lastIndex == -1 ? 0 : lastIndex + 1, new PhoneNumberEditRowModel(null, _countryList, DeletePhoneRowCommand, ValidatePhoneCommand));
            if (lastIndex > -1)
            {
                var result = items[lastIndex] as PhoneNumberEditRowModel;
                if (result != null)
                {
                    result.ShowDelete = true;
                }
            }
            Sections[0].Items = items;
            await RaisePropertyChanged(nameof(Sections));
        });

        /// <summary>
        /// Checks run in order and stop at the first alert: at least one phone row, every row
        /// valid, a valid email, and, when the email differs from the stored one, a repeat field
        /// that validates against it.
        /// </summary>
        private IMvxCommand SaveCommand => new MvxCommand(async () =>
        {
            var items = Sections[0].Items.ToList();
            var phoneNumbers = items.Where(x => x.GetType() == (typeof(PhoneNumberEditRowModel))).Cast<PhoneNumberEditRowModel>().ToList();

            if (!phoneNumbers.Any())
            {
                DialogService.Alert("MustHaveAtleastOnePhoneNumber".Localize());
                return;
            }

            if (!phoneNumbers.All(x => x.IsValid))
            {
                DialogService.Alert("CheckPhoneInput".Localize());
                return;
            }

            if (!_email.Validate()
                || (_email.Value != _subscription.Email && !_repeatEmail.Validate()))
            {
                DialogService.Alert("FieldInvalid".Localize());
                return;
            }

            // Failures go to HandleExceptionAsync. CloseAsync is reached only after
            // UpdateSubscriptionAsync completes without throwing.
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                // A non-empty repeat field marks an email change, so the username is cleared and
                // the new email is stored.
                if (!string.IsNullOrEmpty(_repeatEmail.Value))
                {
                    _subscription.Username = null;
                    _subscription.Email = _email.Value;
                }

                // The whole mobile list is replaced by the current rows, each number combined with
                // its country's phone code.
                var phones = phoneNumbers.Select(x => new Mobile { Number = AccountService.FormatPhoneNumber(x.SelectedCountry.CountryPhoneCode, x.Number) }).ToList();
                _subscription.Mobile = phones;
                await AccountService.UpdateSubscriptionAsync(_subscription);
                await CloseAsync();
            }, HandleExceptionAsync);
        });

        public override void Prepare(Subscription parameter)
        {
            _subscription = parameter;
        }

        /// <summary>
        /// Keeps the subscription as JSON under "parameter", so that ReloadFromBundle can rebuild
        /// it through Prepare when the view model is restored.
        /// </summary>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_subscription);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(JsonConvert.DeserializeObject<Subscription>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The email field starts with the stored address and must be non-empty and pass the
            // email rule. The repeat field starts empty and is valid only when it equals the email
            // field.
            _email = new ValidatableObject<string>
            {
                Value = _subscription.Email,
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>(),
                    new EmailRule() 
                }
            };

            _repeatEmail = new ValidatableObject<string>
            {
                Validations = {
                    new EqualToValidatableRule<string>(_email) { ValidationMessage = "EmailMismatch".Localize() } 
                }
            };

            var items = new List<BaseModel>();
            // One country list is shared by all phone rows, including rows that AddRowCommand adds
            // later.
            _countryList = LocalizationHelper.GetCountryList(false);
            if (_subscription.Mobile != null && _subscription.Mobile.Any())
            {
                var phones = _subscription.Mobile.Select(x => new PhoneNumberEditRowModel(x, _countryList, DeletePhoneRowCommand, ValidatePhoneCommand)).ToList();
                // A single existing number gets no delete button, which keeps at least one phone
                // row. The delete and add commands keep this rule as rows change.
                if (phones.Count == 1)
                {
                    phones[0].ShowDelete = false;
                }
                items.AddRange(phones);
            }

            // Phone rows come first, so AddRowCommand can insert after the last one and the save
            // button stays at the end.
            items.Add(new AddPhoneNumberRowModel(AddRowCommand));
            items.Add(new SpaceRowModel());
            items.Add(new InputRowModel("EmailAddress".Localize(), _email, InputTypeEnum.Email));
            items.Add(new InputRowModel("RepeatEmailAddress".Localize(), _repeatEmail, InputTypeEnum.Email));
            items.Add(new ButtonActionRowModel("Save".Localize(), SaveCommand));

            Sections = new List<Section>
            {
                new Section
                {
                    Title = "PhoneNumber".Localize(),
                    Items = items
                }
            };
        }

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(nameof(Sections));
            }
        }

        public override string GetTitle() => "SubscriptionInfo".Localize();

        public override IList<MenuItem> GetMenuItems() => new List<MenuItem>
        {
            new MenuItem {
            Command = CloseCommand,
            TranslationKey = "Close",
            Icon = MenuItemIcon.Back,
            IOSPosition = IOSPosition.Left,
            AccessibilityIdentifier="Nav_Btn_Back"
        }};

        /// <summary>
        /// Asks before leaving when the phone row count differs from the stored count, a row is
        /// invalid, or a typed repeat email differs from the stored email. With no stored mobile
        /// list, the count is compared against null and always differs, for example 0 rows against
        /// null. Yes closes and No stays. Any exception just closes.
        /// </summary>
        public override IMvxCommand CloseCommand => new MvxCommand(async () =>
        {
            try
            {
                var phoneNumbers = Sections[0].Items.ToList().Where(x => x.GetType() == (typeof(PhoneNumberEditRowModel))).Cast<PhoneNumberEditRowModel>().ToList();
                var count = phoneNumbers.Count;

                if (count != _subscription.Mobile?.Count()
                    || !phoneNumbers.All(x => x.IsValid)
                    || (!string.IsNullOrEmpty(_repeatEmail.Value) && _repeatEmail.Value != _subscription.Email))
                {
                    DialogService.Alert("AreYouSureYouWantToLeaveUnsavedData".Localize(), "Yes".Localize(), "No".Localize(), async b =>
                    {
                        if (!b)
                            return;

                        await CloseAsync();
                    });
                    return;
                }

                await CloseAsync();
            }
            catch (Exception ex)
            {
                _ = ex;
                await CloseAsync();
            }
        });
    }
}
