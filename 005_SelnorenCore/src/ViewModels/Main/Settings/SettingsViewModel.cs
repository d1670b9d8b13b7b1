/*
 * Shows the main settings screen as one section of navigation rows and rebuilds it each time the
 * view appears. The rebuild reloads the saved account and, only if one exists, the subscription.
 * Which rows appear depends on whether a subscription was loaded and on the saved account's
 * permission flags. Information is always present, and Help appears when AppSettings.HasHelp is
 * set. Logout is reached from the menu: it logs out, clears local storage, rebuilds the rows,
 * clears sticky notifications on Android and navigates to the login screen.
 */
using System;
using System.Collections.Generic;
using Selnoren.Core.Enums;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Selnoren.Core.Models.List;
using Selnoren.Core.Services.Interfaces;
using Xamarin.Essentials;
using MvvmCross;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Login;
using MvvmCross.Plugin.WebBrowser;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class SettingsViewModel : BaseViewModel
    {
        private Apps.Domain.API.Subscription _subscription;
        private IEnumerable<Section> _sections;
        private readonly IMvxWebBrowserTask _webBrowserTask;
        private Apps.Domain.Database.SavedAccount _savedAccount;

        /// <summary>
        /// The injected browser task is used only by HelpCommand.
        /// </summary>
        public SettingsViewModel(IMvxWebBrowserTask webBrowserTask)
        {
            _webBrowserTask = webBrowserTask;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing(); 
            // Rebuilding on every appearance lets the rows reflect changes made on other screens,
            // such as logging in.
            SetSections();
        }

        public IEnumerable<Section> Sections
        {
            get => _sections;
            set => SetProperty(ref _sections, value);
        }

        private void SetSections()
        {
            TaskNotifier = NaltaNotifyTask.Create(
                async () =>
                {
                    _savedAccount = await LocalStorage.GetSavedAccountAsync();

                    // Clearing _subscription here makes GetSections show the logged-out rows even
                    // if an earlier pass loaded a subscription.
                    if (_savedAccount == null)
                    {
                        _subscription = null;
                        return;
                    }
                    
                    _subscription = await AccountService.GetSubscriptionAsync();
                },
                HandleExceptionAsync,
                () =>
                {
                    // This third delegate builds Sections from the fields set in the task above.
                    Sections = GetSections();
                }
            );
        }

        private List<Section> GetSections()
        {
            var generalSection = new Section();
            var models = new List<BaseModel>();
            // Logged out shows Login and Language. Logged in shows Account plus the rows allowed
            // by the flags. For example, an account with only invoice permission gets Account,
            // Invoices, Information, and Help if HasHelp is set.
            if (_subscription == null)
            {
                models.Add(new SettingsRowModel("Login".Localize(), LoginCommand));
                models.Add(new SettingsRowModel("Language".Localize(), LanguageCommand));
            }
            else
            {
                models.Add(new SettingsRowModel("Account".Localize(), SubscriptionCommand));
                // Reading _savedAccount here relies on it being non-null whenever _subscription
                // is, which SetSections arranges by nulling the subscription when no account is
                // stored.
                if (_savedAccount.ViewInvoicePermission)
                {
                    models.Add(new SettingsRowModel("Invoices".Localize(), InvoicesCommand));
                }

                if (_savedAccount.ApiMessagePermission)
                {
                    models.Add(new SettingsRowModel("Chats".Localize(), ChatCommand));
                }
                

                if (_savedAccount.Administrator)
                {
                    models.Add(new SettingsRowModel("IBANDirectDebit".Localize(), EditPaymentDetailsCommand));
                }
            }
            
            models.Add(new SettingsRowModel("Information".Localize(), InformationCommand));
            
            if (AppSettings.HasHelp)
            {
                models.Add(new SettingsRowModel("Help".Localize(), HelpCommand));
            }
            
            generalSection.Items = models;

            return new List<Section> {generalSection};
        }

        public IMvxCommand LoginCommand => new MvxCommand(async () => await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back));

        public IMvxCommand LogoutCommand => new MvxCommand(async () =>
        {
            TaskNotifier = NaltaNotifyTask.Create(
                async () =>
                {
                    // A failed server logout is only written to the console, so local data is
                    // still cleared and navigation still happens.
                    try
                    {
                        await AccountService.LogoutAsync();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        
                    }

                    // SetSections runs after the clear, so its reload reads storage that has
                    // already been emptied.
                    LocalStorage.Clear();
                    SetSections();
                    try
                    {
                        // The sticky notification service is resolved only on Android, and any
                        // failure there is logged and ignored so it cannot block the navigation.
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                        {
                            Mvx.IoCProvider.Resolve<IStickyNotificationService>().ClearAll();
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                    
                    // LoginType.Back is passed, just as LoginCommand does.
                    await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back);
                },
                HandleExceptionAsync
            );
        });

        public IMvxCommand SubscriptionCommand => new MvxCommand(async () => await NavigateAsync<SubscriptionViewModel>());

        public IMvxCommand InvoicesCommand => new MvxCommand(async () => await NavigateAsync<InvoicesViewModel>());

        public IMvxCommand InformationCommand => new MvxCommand(async () => await NavigateAsync<InformationViewModel>());
        
        public IMvxCommand ChatCommand => new MvxCommand(async () => await NavigateAsync<ChatOverViewModel>());

        public IMvxCommand LanguageCommand => new MvxCommand(async () => await NavigateAsync<LanguageViewModel>());

        public IMvxCommand EditPaymentDetailsCommand => new MvxCommand(async () => await NavigateAsync<EditPaymentDetailsViewModel>());

        /// <summary>
        /// Opens AppSettings.HelpUrl through the injected browser task; the row that binds this
        /// command exists only when HasHelp is set.
        /// </summary>
        public IMvxCommand HelpCommand => new MvxCommand(() => _webBrowserTask.ShowWebPage(AppSettings.HelpUrl));

        /// <summary>
        /// The only menu entry is logout, placed on the right on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    AndroidPosition = AndroidPosition.Default,
                    IOSPosition = IOSPosition.Right,
                    Icon = MenuItemIcon.Logout,
                    Command = LogoutCommand,
                    AccessibilityIdentifier = "Nav_Btn_Logout"
                }
            };
        }

        public override string GetTitle()
        {
            return "TitleSettings".Localize();
        }
    }
}
