/*
 * Shows the account's personal details, the subscription's ID, email and phone numbers, and a
 * password button as three read-only list sections. Each time the view appears, SetSections
 * fetches the subscription, account and saved account again and rebuilds the list. Changes made on
 * the edit screens therefore show after returning. The edit commands pass the objects held from
 * the last fetch to their screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class SubscriptionInfoViewModel : BaseViewModel
    {
        private Subscription _subscription;
        private Account _account;
        private IEnumerable<Section> _sections;

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            SetSections();
        }

        public IEnumerable<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(nameof(Sections));
            }
        }

        /// <summary>
        /// The three fetches run one after another. Sections is assigned only at the end, so a
        /// failure leaves the previous list in place and goes to HandleExceptionAsync.
        /// </summary>
        private void SetSections()
        {
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                _subscription = await AccountService.GetSubscriptionAsync();
                _account = await AccountService.GetAccountAsync();
                var savedAccount = await LocalStorage.GetSavedAccountAsync();

                var countryList = LocalizationHelper.GetCountryList(false);
                // A non-empty country code is turned into a name by a case-insensitive match
                // against the country list, so "se" finds the entry with code "SE". With no match,
                // the name is null and the row falls back to the raw code. A null or empty code is
                // shown as it stands.
                var countryItem = _account.Country;
                if (!string.IsNullOrEmpty(_account.Country))
                {
                    countryItem = countryList.FirstOrDefault(x => x.CountryCode.Equals(_account.Country, StringComparison.OrdinalIgnoreCase))?.CountryName;
                }

                // The edit header's third argument is the saved account's Administrator flag,
                // while the subscription header below always passes true.
                var sectionPersonalInfo = new Section
                {
                    Items = new List<BaseModel>
                    {
                        new SettingsEditHeaderRowModel("AccountInfo".Localize(), EditPersonalDetailsCommand, savedAccount.Administrator),
                        new SettingsKeyValueRowModel("FirstName".Localize(), _account.FirstName),
                        new SettingsKeyValueRowModel("LastName".Localize(), _account.LastName),
                        new SettingsKeyValueRowModel("AddressLine" .Localize() + " 1", _account.Street),
                        new SettingsKeyValueRowModel("AddressLine" .Localize() + " 2", _account.Street2),
                        new SettingsKeyValueRowModel("ZipCode" .Localize(), _account.Zip),
                        new SettingsKeyValueRowModel("City" .Localize(), _account.City),
                        new SettingsKeyValueRowModel("Country" .Localize(), countryItem ?? _account.Country)
                    }
                };

                var items = new List<BaseModel>
                {
                    new SettingsEditHeaderRowModel("SubscriptionInfo".Localize(), EditDataCommand, true),
                    new SettingsKeyValueRowModel("SubscriptionId".Localize(), _subscription.SubscriptionId),
                    new SettingsKeyValueRowModel("EmailAddress".Localize(), _subscription.Email)
                };

                if (_subscription.Mobile != null && _subscription.Mobile.Any())
                {
                    var phones = _subscription.Mobile.ToList();
                    for (var i = 0; i < phones.Count(); i++)
                    {
                        // Numbers get a position only when there are several. Two numbers give the
                        // localized "PhoneNumber #1" and "PhoneNumber #2", while one number gives
                        // the plain label.
                        var phoneId = phones.Count() > 1 ?
                            $"{"PhoneNumber".Localize()} #{i + 1}" : "PhoneNumber".Localize();
                        items.Add(new SettingsKeyValueRowModel(phoneId, phones[i].Number));
                    }
                }

                var sectionInfo = new Section
                {
                    Items = items
                };

                var sectionButton = new Section
                {
                    Items = new List<BaseModel>
                    {
                        new SpaceRowModel(),
                        new BorderButtonActionRowModel("EditPassword".Localize(), EditPasswordCommand)
                    }
                };

                Sections = new List<Section>
                {
                    sectionPersonalInfo,
                    sectionInfo,
                    sectionButton
                };
            }, HandleExceptionAsync);
        }

        /// <summary>
        /// Passes the subscription from the last fetch, which is null until SetSections has
        /// finished once.
        /// </summary>
        public IMvxCommand EditDataCommand => new MvxCommand(async () =>
        {
            await NavigateAsync<SubscriptionInfoEditViewModel, Subscription>(_subscription);
        });

        public IMvxCommand EditPasswordCommand => new MvxCommand(async () =>
        {
            await NavigateAsync<ChangePasswordViewModel>();
        });

        public IMvxCommand EditPersonalDetailsCommand => new MvxCommand(async () =>
        {
            await NavigateAsync<EditPersonalDetailsViewModel, Account>(_account);
        });

        public override IList<MenuItem> GetMenuItems() => new List<MenuItem>
        {
            new MenuItem {
                Command = CloseCommand,
                TranslationKey = "Close",
                Icon = MenuItemIcon.Back,
                IOSPosition = IOSPosition.Left,
                AccessibilityIdentifier="Nav_Btn_Back"
            }
        };

        public override string GetTitle() => "Accountsettings".Localize();
    }
}
