/*
 * Lets the user pick the app language, applying the choice to the UI at once but sending it to the
 * server only on save. Initialize records the language in force on entry in _oldLanguage and loads
 * the offered language codes from the platform. For a logged-in user that language comes from the
 * subscription, otherwise from local storage. LanguageClickCommand writes the picked code to local
 * storage and switches the current culture, and SaveCommand pushes that stored code into the
 * subscription. CloseCommand restores _oldLanguage, so leaving without saving undoes the preview.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using MvvmCross.Commands;
using Plugin.Multilingual;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class LanguageViewModel : BaseViewModel
    {
        /// <summary>
        /// Non-null only for a logged-in user; SetLanguage and SaveCommand both branch on it.
        /// </summary>
        private Subscription _subscription;
        private List<LanguageModel> _languages;
        private string _language;
        private string _languageLabel;
        /// <summary>
        /// The language in force when the screen opened, which CloseCommand reverts to.
        /// </summary>
        private string _oldLanguage;

        public override async Task Initialize()
        {
            await base.Initialize();

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var savedAccount = await LocalStorage.GetSavedAccountAsync();

                if (savedAccount != null)
                {
                    //Only for logged in users
                    _subscription = await AccountService.GetSubscriptionAsync();
                    _oldLanguage = _subscription.Language;
                }
                else
                {
                    _oldLanguage = LocalStorage.Get<string>(Keys.SelectedLanguageCultureInfoName);
                }

                var platformResponse = await PlatformService.GetPlatformAsync();

                // Each platform code becomes a picker entry whose label is the display name from
                // LocalizationHelper.
                _languages = new List<LanguageModel>(platformResponse.Languages.Select(x =>
                    new LanguageModel
                    {
                        Code = x,
                        Label = LocalizationHelper.GetLocaleName(x)
                    }));

                SetLanguage(null);

            }, HandleExceptionAsync);
        }

        public string SaveLabel => "Save".Localize();

        public string LanguageLabel
        {
            get => _languageLabel;
            set
            {
                _languageLabel = value;
                RaisePropertyChanged("LanguageLabel");
            }
        }

        public string Language
        {
            get => _language;
            set
            {
                _language = value;
                RaisePropertyChanged("Language");
            }
        }

        /// <summary>
        /// A given code is looked up directly. With null, the lookup uses the subscription's
        /// language, and without a subscription the stored culture name, compared ignoring case. If
        /// nothing matches, index stays -1 and the label of the entry with code "EN" in any case is
        /// shown, or null if there is none. For example, a stored "fr" with only "FR" and "EN"
        /// offered matches "FR" only in the last branch, because the first two compare exactly.
        /// </summary>
        private void SetLanguage(string language)
        {
            // Refreshed here so that the caption follows a newly applied culture.
            LanguageLabel = "Language".Localize();

            var index = -1;

            if (!string.IsNullOrEmpty(language))
            {
                index = _languages.FindIndex(x => x.Code == language);
            }
            else if (_subscription != null)
            {
                index = _languages.FindIndex(x => x.Code == _subscription.Language);

            }
            else
            {
                index = _languages.FindIndex(x => x.Code.Equals(LocalStorage.Get<string>(Keys.SelectedLanguageCultureInfoName),
                    StringComparison.OrdinalIgnoreCase));
            }

            Language = index == -1
                ? _languages.FirstOrDefault(x =>
                    string.Equals(x.Code, "EN", StringComparison.OrdinalIgnoreCase))?.Label
                : _languages[index]?.Label;
        }

        public IMvxCommand LanguageClickCommand => new MvxCommand(() =>
        {
            DialogService.ShowPickerDialog(_languages, s =>
            {
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    var code = ((LanguageModel)s).Code;
                    // The pick is stored at once, and SaveCommand later reads it back from local
                    // storage rather than from this handler.
                    LocalStorage.Set(Keys.SelectedLanguageCultureInfoName, code);
                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(code);
                    // Localization.Strings gets the same culture so resource lookups use the new
                    // language; the title, the language label and SaveLabel are then re-read.
                    Localization.Strings.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    ViewTitle = GetTitle();
                    LanguageInteraction.Raise();
                    SetLanguage(code);
                    await RaisePropertyChanged("SaveLabel");
                }, HandleExceptionAsync);
            });
        });

        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Without a subscription nothing is sent: the choice stays only in local storage
                // and the screen just closes.
                var code = LocalStorage.Get<string>(Keys.SelectedLanguageCultureInfoName);

                if (_subscription != null)
                {
                    _subscription.Language = code;
                    await AccountService.UpdateSubscriptionAsync(_subscription);
                }

                if (_subscription != null)
                    await PlatformService.RefreshTextCacheAsync();

                await CloseAsync();

            }, HandleExceptionAsync);
        });

        /// <summary>
        /// Reverting and closing are wrapped together so that a failure while restoring, such as
        /// new CultureInfo throwing on a null _oldLanguage, still closes the screen.
        /// </summary>
        public override IMvxCommand CloseCommand => new MvxCommand(async () =>
            {
                try
                {
                    LocalStorage.Set(Keys.SelectedLanguageCultureInfoName, _oldLanguage);
                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(_oldLanguage);
                    Localization.Strings.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    ViewTitle = GetTitle();
                    LanguageInteraction.Raise();
                    await CloseAsync();
                }
                catch (Exception)
                {
                    await CloseAsync();
                }
            });

        public override IList<MenuItem> GetMenuItems() =>
            new List<MenuItem>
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

        public override string GetTitle() => "Language".Localize();
    }
}
