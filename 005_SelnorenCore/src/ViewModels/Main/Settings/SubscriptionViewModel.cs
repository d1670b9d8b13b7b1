/*
 * Builds the account settings list as one section of rows. The rows cover account settings,
 * optional additional information, notifications, language, account deletion for administrators,
 * and an analytics option whose form depends on platform and OS version. The list is rebuilt on
 * initialization, each time the view appears and after the analytics checkbox is toggled, and each
 * rebuild reads the saved account and the stored analytics flag. Most row commands navigate to
 * another view model, while the analytics command changes the stored flag and the analytics
 * service together. If building the list throws, the screen is closed, on iOS through a
 * presentation hint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Settings;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using Selnoren.Apps.Domain.Enumeration;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class SubscriptionViewModel : BaseViewModel
    {
        private IEnumerable<Section> _sections;

        /// <summary>
        /// Local copy of the stored analytics flag. It is reloaded on each rebuild and flipped by
        /// AnalyticsCommand.
        /// </summary>
        private bool _analyticsEnabled;

        public override async Task Initialize()
        {
            await base.Initialize();
            // The returned task is not awaited, so Initialize can finish before Sections is set.
            SetSectionAsync();
        }

        public IEnumerable<Section> Sections
        {
            get { return _sections; }
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }

        /// <summary>
        /// async void because it overrides a void method. Rebuilding here lets the rows reflect the
        /// current account and stored flag every time the screen is shown again.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await SetSectionAsync();
        }
        
        private async Task SetSectionAsync()
        {
            try
            {
                var account = await LocalStorage.GetSavedAccountAsync();
                _analyticsEnabled = LocalStorage.Get<bool>(Keys.AnalyticsEnabled);

                var rows = new List<BaseModel>()
                {
                    new SettingsRowModel("Accountsettings".Localize(), SubscriptionInfoCommand)
                };
                
                if (AppSettings.HasSettingsQuestionsPage)
                    rows.Add(new SettingsRowModel("AdditionalInformation".Localize(), AdditionalInformationCommand));

                rows.Add(new SettingsRowModel("Notifications".Localize(), NotificationsCommand));
                rows.Add(new SettingsRowModel("Language".Localize(), LanguageCommand));

                // If no saved account comes back, reading Administrator throws and the catch below
                // closes the screen.
                if (account.Administrator)
                {
                    rows.Add(new SettingsRowModel("DeleteAccount".Localize(), DeleteAccountCommand));
                }
                
                // The spacer separates the navigation rows from the analytics row that follows.
                rows.Add(new SpaceRowModel());
                
                // On iOS 14 and later the analytics row opens the app's system settings page
                // instead of showing a checkbox. Earlier iOS versions and other platforms get a
                // checkbox bound to the stored flag.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    if (DeviceInfo.Version.Major >= 14)
                    {
                        rows.Add(new AnalyticAppTrackingRowModel("Analytics".Localize(), AppTrackingCommand));
                    }
                    else
                    {
                        var analyticsRow = new CheckBoxRowModel("Analytics".Localize(), _analyticsEnabled, AnalyticsCommand);
                        rows.Add(analyticsRow);
                    }
                }
                else
                {
                    var analyticsRow = new CheckBoxRowModel("Analytics".Localize(), _analyticsEnabled, AnalyticsCommand);
                    rows.Add(analyticsRow);
                }
                
                Sections = new List<Section>()
                {
                    new Section()
                    {
                        Items = rows
                    }
                };
            }
            catch (Exception)
            {
                // Any failure while building leaves the screen. iOS closes the main stack back to
                // the tab through a presentation hint, and other platforms run the close command.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                }
                else
                {
                    CloseCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Each command property returns a new instance on every read. The navigation commands push
        /// the named view model.
        /// </summary>
        public IMvxCommand AdditionalInformationCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await NavigateAsync<QuestionsSettingsViewModel>();
                });
            }
        }

        public IMvxCommand DeleteAccountCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await NavigateAsync<DeleteAccountViewModel>();
                });
            }
        }

        public IMvxCommand SubscriptionInfoCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await NavigateAsync<SubscriptionInfoViewModel>();
                });
            }
        }

        public IMvxCommand NotificationsCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await NavigateAsync<NotificationSettingsViewModel>();
                });
            }
        }
    
        public IMvxCommand AppTrackingCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // Opens the platform settings page for this app through Xamarin.Essentials,
                    // where tracking permission can be changed.
                    AppInfo.ShowSettingsUI();
                });
            }
        }
        
        public IMvxCommand<CheckBoxRowModel> AnalyticsCommand
        {
            get
            {
                // The row argument is unused; the new value is the negation of the field, not the
                // checkbox's own state.
                return new MvxCommand<CheckBoxRowModel>(async (s) =>
                {
                   // The order matters: flip the field, apply it to the analytics service, persist
                   // it, then rebuild the rows so the checkbox shows the new value.
                   _analyticsEnabled = !_analyticsEnabled;
                   var crashlyticsService = Mvx.IoCProvider.Resolve<Core.Services.Interfaces.IAnalyticsService>();
                   crashlyticsService.SetEnabled(_analyticsEnabled);
                   LocalStorage.Set<bool>(Keys.AnalyticsEnabled, _analyticsEnabled);
                   SetSectionAsync();
                });
            }
        }

        public IMvxCommand LanguageCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await NavigateAsync<LanguageViewModel>();
                });
            }
        }

        public override string GetTitle()
        {
            return "Account".Localize();
        }

        public override IList<MenuItem> GetMenuItems()
        {
            var list = new List<MenuItem>()
            {
                new MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
            };
            return list;
        }
    }
}
