/*
 * Drives the login screen. On each appearance it asks for notification permission on Android, then
 * checks maintenance status and app version, and then either logs in automatically or waits for
 * the user. Login sends the credentials, stores the returned token with a 20-hour expiry, adds
 * account and subscription data to the stored account and sets the app language. It then routes to
 * terms acceptance, back to the caller, or to the main view. The _tCCheck flag links the terms
 * screen to the next appearance, when CheckLoginAsync logs in again with the credentials still in
 * the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Models.VersionTracking;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Registration;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Login
{
    public class LoginViewModel : BaseViewModel<LoginType>
    {
        private readonly IMvxWebBrowserTask _webBrowserTask;
        private readonly ILatestVersionService _latestVersionService;

        /// <summary>
        /// Chosen by Prepare and restored from the bundle. After a successful login, Back closes
        /// this view instead of opening the main view; the value also picks the toolbar items.
        /// </summary>
        public LoginType LoginType;
        /// <summary>
        /// Set when Login finds the terms not accepted. CheckLoginAsync reads and resets it, so the
        /// next appearance repeats the login with the typed credentials.
        /// </summary>
        private bool _tCCheck;
        private string _username;
        private string _password;
        private bool _rememberUser;

        public LoginViewModel(IMvxWebBrowserTask webBrowserTask, ILatestVersionService latestVersionService)
        {
            _webBrowserTask = webBrowserTask;
            _latestVersionService = latestVersionService;
        }

        public override void Prepare(LoginType parameter)
        {
            LoginType = parameter;
        }

        /// <summary>
        /// Runs on every appearance, including the return from the terms screen. It is async void,
        /// so failures in the checks are caught here and fall through to CheckLoginAsync.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            try
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    var notificationPermission = Mvx.IoCProvider.Resolve<INotificationPermission>();
                    var status = await notificationPermission.CheckStatusAsync();
                    if (status != PermissionStatus.Granted)
                    {
                        await notificationPermission.RequestAsync();
                    }
                }

                // Maintenance takes priority: when the response says to show it, neither the
                // version check nor the login runs.
                var response = await PlatformService.GetMaintenanceStatusAsync();
                if (response != null && response.Show)
                {
                    await NavigateAsync<MaintenanceViewModel, MaintenanceResponse>(response);
                    return;
                }

                var latestVersion = await _latestVersionService.PackageName.GetAppInfoAsync();
                // An outdated version only prompts; the login check waits for the user's choice in
                // the alert.
                if (_latestVersionService.IsUsingLatestVersionAsync(latestVersion))
                {
                    await CheckLoginAsync();
                }
                else
                {
                    DialogService.Alert(
                        nameof(Localization.Strings.AppUpdateTitle).Localize(),
                        nameof(Localization.Strings.AppUpdateDescription).Localize(),
                        nameof(Localization.Strings.Confirm).Localize(), nameof(Localization.Strings.Cancel).Localize(), async(b) =>
                        {
                            switch (b)
                            {
                                // Cancel continues with the normal login check. Confirm opens the
                                // store instead and does not log in.
                                case false:
                                    await CheckLoginAsync();
                                    break;
                                default:
                                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                                    {
                                        await _latestVersionService.OpenAppInStoreAsync(latestVersion);
                                    }
                                    else
                                    {
                                        // On Android the store is opened on the main thread with a
                                        // null argument, and any failure there is swallowed.
                                        MainThread.BeginInvokeOnMainThread(async () =>
                                        {
                                            try
                                            {
                                                await _latestVersionService.OpenAppInStoreAsync(null);
                                            }
                                            catch (Exception)
                                            {
                                                //ignore error when could not open Play Store
                                            }
                                        });
                                    }
                                    break;
                            }
                        });
                }
            }
            catch (Exception e)
            {
                // Any failure in the checks above still lets the login check run.
                Console.WriteLine(e);
                await CheckLoginAsync();
            }
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // LoginType is kept as JSON under "parameter" so ReloadFromBundle can restore it when
            // the view model is recreated.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(LoginType);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            LoginType = JsonConvert.DeserializeObject<LoginType>(state.Data["parameter"]);
        }

        public string RememberMeLabel => nameof(Localization.Strings.RememberMe).Localize();
        public string LoginLabel => nameof(Localization.Strings.Login).Localize();
        public string ForgotPasswordLabel => nameof(Localization.Strings.ForgotPassword).Localize();
        public string RegisterNoAccountLabel => nameof(Localization.Strings.RegisterDirect).Localize();

        /// <summary>
        /// Shows user name or email address depending on IsUserNameLogin, matching the field that
        /// Login fills from UserName.
        /// </summary>
        public string UserNameLabel => IsUserNameLogin ? nameof(Localization.Strings.UserName).Localize() : nameof(Localization.Strings.EmailAddress).Localize();
        public string PasswordLabel => nameof(Localization.Strings.Password).Localize();

        public string UserName
        {
            get => _username;
            set
            {
                _username = value;
                RaisePropertyChanged(() => UserName);
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        public bool RememberUser
        {
            get => _rememberUser;
            set
            {
                _rememberUser = value;
                RaisePropertyChanged(() => RememberUser);
            }
        }

        /// <summary>
        /// Follows one of two paths. Right after terms acceptance, it reuses the credentials still
        /// in the fields. Otherwise it logs in from the saved account only when RememberMe was set,
        /// and clears local storage when there is no saved account or it was not remembered.
        /// </summary>
        public async Task CheckLoginAsync()
        {
            var savedAccount = await LocalStorage.GetSavedAccountAsync();

            if (_tCCheck && !string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password))
            {
                // Reset before Login, so a later appearance takes this path only if Login sets the
                // flag again.
                _tCCheck = false;
                Login();
            }
            else
            {
                if (savedAccount == null || !savedAccount.RememberMe)
                {
                    LocalStorage.Clear();
                    return;
                }
                UserName = savedAccount.Username;
                Password = savedAccount.Password;
                RememberUser = savedAccount.RememberMe;
                Login();
            }
        }

        /// <summary>
        /// Runs inside a notify task whose failures go to HandleExceptionAsync. Any exception from
        /// a service call therefore ends the flow there, and the steps after it do not run.
        /// </summary>
        public void Login()
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                LoginResponse loginResponse;
                // The same text field is sent as Username or as Email, depending on the app
                // setting.
                if (IsUserNameLogin)
                {
                    loginResponse = await AccountService.LoginAsync(new Selnoren.Apps.Domain.API.Login { Username = UserName, Password = Password }, RememberUser);
                }
                else
                {
                    loginResponse = await AccountService.LoginAsync(new Selnoren.Apps.Domain.API.Login { Email = UserName, Password = Password }, RememberUser);
                }

                // The 20-hour expiry matches the one CheckAuthenticationStatusAsync in BaseService
                // writes when it refreshes the token with these stored credentials.
                var savedUser = new SavedAccount
                {
                    Password = Password,
                    Username = UserName,
                    ApiToken = loginResponse.LoggedIn.Token,
                    RememberMe = RememberUser,
                    ExpirationTimeStamp = DateTime.Now.AddHours(20).Ticks,
                    ViewInvoicePermission = loginResponse.LoggedIn.ViewInvoice,
                    Administrator = loginResponse.LoggedIn.Administrator,
                    ApiMessagePermission = loginResponse.LoggedIn.ApiMessagePermission,
                };

                // Saved before the account and subscription calls so the new token is already in
                // storage when they run. It is saved again below with the extra fields.
                await LocalStorage.SetSecureAsync(Keys.SavedAccount, savedUser);

                var response = await AccountService.GetAccountAsync();
                var subscription = await AccountService.GetSubscriptionAsync();

                savedUser.AccountId = response.ExternalId;
                savedUser.IsPrepaidEnabled = response.IsPrepaidEnabled;
                savedUser.Currency = response.Currency;

                // Falls back to English when there is no subscription. Otherwise the
                // subscription's language sets the UI culture, the string resources and the stored
                // language choice.
                var lang = "EN";

                if (subscription != null)
                {
                    savedUser.LocationExternalId = subscription.LocationExternalId;
                    savedUser.IsMultipleTransactionsSupported = subscription.StartMultiple;
                    savedUser.TcAcceptedAnswer = subscription.TcAcceptedAnswerEnum == ETCVersionAcceptedState.ACCEPTED;
                    savedUser.SubscriptionId = subscription.SubscriptionId;
                    lang = subscription.Language;
                }

                CrossMultilingual.Current.CurrentCultureInfo = new System.Globalization.CultureInfo(lang);
                Localization.Strings.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                LocalStorage.Set(Keys.SelectedLanguageCultureInfoName, lang);

                await LocalStorage.SetSecureAsync(Keys.SavedAccount, savedUser);

                // Without accepted terms, the user goes to the terms screen and the flow stops
                // here. _tCCheck makes the next appearance log in again, which fetches the
                // subscription afresh.
                if (!savedUser.TcAcceptedAnswer)
                {
                    _tCCheck = true;
                    await NavigateAsync<TermsConditionViewModel, Subscription>(subscription);
                    return;
                }

                // The text cache and the review timing are stored only once the terms are
                // accepted.
                await PlatformService.RefreshTextCacheAsync();
                await LocalStorage.SetSecureAsync(Keys.TimeForReview, loginResponse.LoggedIn.TimeForReview);

                // Back returns to the previous screen instead of opening the main view.
                if (LoginType == LoginType.Back)
                {
                     await CloseAsync();
                     return;
                }

                var platform = await PlatformService.GetPlatformAsync();
                // HasTransactions is true when the login response lists any active session.
                await NavigateAsync<MainViewModel, MainViewParams>(new MainViewParams
                {
                    SaldoEnabled = platform.AccountPrepaidAllowed,
                    HasTransactions = loginResponse.ActiveSessions.Any()
                });
                return;
            },
            HandleExceptionAsync);
        }

        /// <summary>
        /// True when the app settings do not support login with email.
        /// </summary>
        public bool IsUserNameLogin => !AppSettings.IsLoginWithEmailSupported;

        /// <summary>
        /// A new command is built on each read. It opens the main view without logging in. If the
        /// platform call fails, the main view still opens, with SaldoEnabled false.
        /// </summary>
        public IMvxCommand SkipLoginCommand
        {
            get { return new MvvmCross.Commands.MvxCommand(async () =>
            {
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    try
                    {
                        var platformObject = await PlatformService.GetPlatformAsync();

                        await NavigateAsync<MainViewModel, MainViewParams>(new MainViewParams
                        {
                            SaldoEnabled = platformObject.AccountPrepaidAllowed
                        });
                    }
                    catch (Exception)
                    {
                        await NavigateAsync<MainViewModel, MainViewParams>(new MainViewParams
                        {
                            SaldoEnabled = false
                        });
                    }
                },
                HandleExceptionAsync);
            }); 
            }
        }

        /// <summary>
        /// Built anew on each read. It runs Login with whatever is in the fields, skipping the
        /// saved-account lookup of CheckLoginAsync.
        /// </summary>
        public IMvxCommand LoginCommand => new MvvmCross.Commands.MvxCommand(Login);

        /// <summary>
        /// Uses in-app SMS validation when supported; otherwise it opens the registration URL in
        /// the browser.
        /// </summary>
        public IMvxCommand RegisterCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () =>
                {
                    if (AppSettings.IsInAppRegistrationSupported)
                    {
                        await NavigateAsync<SmsValidationViewModel>();
                        return;
                    }
                    _webBrowserTask.ShowWebPage(AppSettings.RegisterUrl);
                });
            }
        }

        public IMvxCommand ForgotPasswordCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() =>
                {
                    _webBrowserTask.ShowWebPage(AppSettings.ForgotPasswordUrl);
                });
            }
        }

        /// <summary>
        /// Back gets a single back item bound to CloseCommand. Login gets the skip item, placed on
        /// the right on iOS, plus an empty left item with no command. Any other LoginType gets
        /// null.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            if (LoginType == LoginType.Back)
            {
                return new List<MenuItem>
                {
                    new MenuItem
                    {
                        Command = CloseCommand,
                        TranslationKey = nameof(Localization.Strings.Login),
                        Icon = MenuItemIcon.Back,
                        IOSPosition = IOSPosition.Left,
                        AccessibilityIdentifier = "Nav_Btn_Back"
                    },
                };
            }
            if (LoginType == LoginType.Login)
            {
                return new List<MenuItem>
                {
                    new MenuItem
                    {
                        Command = SkipLoginCommand,
                        TranslationKey = nameof(Localization.Strings.Skip),
                        Icon = MenuItemIcon.None,
                        AndroidPosition = AndroidPosition.Default,
                        IOSPosition = IOSPosition.Right,
                        AccessibilityIdentifier = "Nav_Btn_Skip"
                    },
                    new MenuItem
                    {
                        Icon = MenuItemIcon.None,
                        IOSPosition = IOSPosition.Left,
                    }
                };
            }
            return null;
        }

        public override string GetTitle()
        {
            return nameof(Localization.Strings.Login).Localize();
        }
    }
}
