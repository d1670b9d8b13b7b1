/*
 * Drives the whole app through AppSession against the session's server, whose State the tests seed
 * before a start and read afterwards, and asserts on the top view model, the presenter's tabs,
 * selected tab and overlay, the console output and the locally stored data. Each test opens its
 * own session with await using, so it is closed when the test ends. A restart is
 * HostSetup.Initialize followed by HostSetup.StartAsync on the same stored data. Dialog answers
 * are queued with app.Answer before the command that asks for them, and a dialog takes them in
 * order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Multilingual;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.Models.Settings;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.ViewModels.Registration;
using Selnoren.Host;
using Xamarin.Essentials;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Start checks, log in, guest, terms, registration, main tabs, settings and account screens.</summary>
    public class AccountJobsTests : IDisposable
    {
        // Choosing a language sets the process' culture (Plugin.Multilingual); it is put back after each test.
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the culture
        /// captured when this instance was constructed is put back after every test.
        /// </summary>
        public void Dispose()
        {
            CrossMultilingual.Current.CurrentCultureInfo = _culture;
            // Also reset because LanguageIsSavedAndFollowedByTextsAndLinks leaves
            // Localization.Strings.Culture at "en", as it asserts, and later tests would otherwise
            // read their labels in that language.
            Localization.Strings.Culture = null;
        }

        /// <summary>
        /// Check reports Denied while request grants and records that it was called. The stub base
        /// class grants on check, so without these overrides the start would have no reason to ask.
        /// </summary>
        private class DeniedPermission : Permissions.BasePlatformPermission, INotificationPermission
        {
            public bool Requested;
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Denied);
            public override Task<PermissionStatus> RequestAsync() { Requested = true; return Task.FromResult(PermissionStatus.Granted); }
        }

        /// <summary>
        /// Resolved from the container at each use rather than held, so it follows whatever the
        /// container holds after a restart.
        /// </summary>
        private static ILocalStorageService Storage => Mvx.IoCProvider.Resolve<ILocalStorageService>();

        // The notification permission is asked when not granted, maintenance holds the start until it ends,
        // and an outdated version asks to update before logging in.
        [Fact]
        public async Task StartChecksPermissionMaintenanceAndVersion()
        {
            // The callback switches maintenance on before the first launch, so the start stops at
            // the maintenance screen.
            await using var app = await AppSession.StartAsync(server => server.SetMaintenance(true));
            var maintenance = app.TopAs<MaintenanceViewModel>();

            // Switching maintenance off is not enough on its own. The screen must disappear and
            // appear again before the app checks once more and moves on to log-in.
            app.Server.SetMaintenance(false);
            await app.Do(() => { maintenance.ViewDisappearing(); maintenance.ViewAppearing(); });
            Assert.IsType<LoginViewModel>(app.Top);

            var permission = new DeniedPermission();
            // A second launch. The denied permission is registered between Initialize and
            // StartAsync, in the same order RestartAsync uses, and the assertion shows that this
            // start asked for it.
            HostSetup.Initialize();
            Mvx.IoCProvider.RegisterSingleton<INotificationPermission>(permission);
            await HostSetup.StartAsync();
            Assert.True(permission.Requested);

            // The account is remembered so that both restarts below log in by themselves once the
            // version dialog is answered.
            await app.LogInAsync(remember: true);
            // The stub's AppInfo.VersionString is "1.0.0", so a stored latest version of "2" makes
            // the running app outdated.
            Storage.Set(Keys.LatestVersion, "2");
            await RestartAsync(app, "Confirm");
            // Confirm prints the store link and stops the start before Main. Cancel, on the next
            // launch, goes on to log in and reaches Main.
            Assert.Contains("[store] market://details?id=", app.Output);
            Assert.Null(app.Presenter.Main);
            await RestartAsync(app, "Cancel");
            Assert.NotNull(app.Presenter.Main);
        }

        // Wrong password refused with the server's text, empty password refused before any request, a good
        // log-in opens Main, "remember me" logs in again at the next start (and without it the start stays at log-in).
        [Fact]
        public async Task LogInRefusesMistakesAndRemembersTheAccount()
        {
            await using var app = await AppSession.StartAsync();
            // Counted before the attempts. An unchanged count after the empty password shows that
            // no log-in request reached the server.
            var tokens = app.Server.State.Tokens.Count;
            Assert.Null(await app.LogInAsync(password: ""));
            Assert.Contains("Please enter your password", app.Output);
            Assert.Equal(tokens, app.Server.State.Tokens.Count);

            // A failed log-in gives null and prints the server's own message. Nothing is saved
            // locally.
            Assert.Null(await app.LogInAsync(password: "wrong"));
            Assert.Contains("Wrong password", app.Output);
            Assert.Null(await Storage.GetSavedAccountAsync());

            // Without "remember me" the next launch lands on the log-in screen again.
            Assert.NotNull(await app.LogInAsync(remember: false));
            await app.RestartAsync();
            Assert.IsType<LoginViewModel>(app.Top);

            await app.LogInAsync(remember: true);
            await app.RestartAsync();
            Assert.IsType<MainViewModel>(app.Presenter.Main);
            // The saved account is LogInAsync's default user, "demo", which is also the name
            // FindUser looks up in DeletedAccountIsGoneFromTheServer.
            Assert.Equal("demo", (await Storage.GetSavedAccountAsync()).Username);
        }

        // A guest reaches Main; screens that need an account show the log-in overlay.
        [Fact]
        public async Task GuestSeesTheLogInOverlayOnAccountTabs()
        {
            await using var app = await AppSession.StartAsync();
            // Skipping log-in enters Main as a guest with no token.
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            Assert.NotNull(app.Presenter.Main);

            var tabs = app.Presenter.Tabs.ToList();
            // SelectTab takes a position, so the index is looked up by type in the current tab
            // list instead of being hard-coded.
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is HistoryViewModel)));
            Assert.IsType<LoginOverlay>(app.Presenter.Overlay);
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is SaldoViewModel)));
            Assert.IsType<LoginOverlay>(app.Presenter.Overlay);
        }

        // The chosen language goes into the forgot-password link.
        [Fact]
        public async Task ForgotPasswordLinkCarriesTheChosenLanguage()
        {
            await using var app = await AppSession.StartAsync();
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            // The language is chosen as a guest through the settings tab. The queued "Nederlands"
            // is the row the language picker takes.
            var settings = await SettingsTabAsync(app);
            await app.Run(settings.LanguageCommand);
            var language = app.TopAs<LanguageViewModel>();
            app.Answer("Nederlands");
            await app.Run(language.LanguageClickCommand);
            await app.Run(language.SaveCommand);
            // From settings the guest returns to the log-in screen, where the forgot-password link
            // now carries "nl" instead of "en".
            await app.Run(settings.LoginCommand);

            await app.Run(app.TopAs<LoginViewModel>().ForgotPasswordCommand);
            Assert.Contains("[browser] https://laundry-portal.example/nl/forgot-password", app.Output);
        }

        // Terms not accepted open the terms screen; Next is enabled only with the box ticked; the accepted
        // answer is saved on the server with its version and the log-in goes on to Main.
        [Fact]
        public async Task TermsAreAcceptedOnTheServer()
        {
            // Before the start, the first user's terms answer is set to NOT_ASKED, so the log-in
            // stops at the terms screen instead of reaching Main.
            await using var app = await AppSession.StartAsync(server => server.State.Users[0].Subscription["tcAcceptedAnswer"] = "NOT_ASKED");
            await app.LogInAsync();
            var terms = app.TopAs<TermsConditionViewModel>();
            Assert.False(terms.TermsAccepted);

            // CheckCommand ticks the box. NextCommand then sends the answer and finishes the
            // log-in.
            await app.Run(terms.CheckCommand);
            Assert.True(terms.TermsAccepted);
            await app.Run(terms.NextCommand);

            Assert.NotNull(app.Presenter.Main);
            var subscription = app.Server.State.Users[0].Subscription;
            Assert.Equal("ACCEPTED", subscription["tcAcceptedAnswer"].ToString());
            // The server records the terms version together with the answer.
            Assert.Equal("3", subscription["tcVersion"].ToString());
        }

        // SMS code, contact and direct debit, account data (once with the e-mail "a@b"), congratulations,
        // then the new account logs in.
        [Fact]
        public async Task RegistrationCreatesAnAccountThatLogsIn()
        {
            await using var app = await AppSession.StartAsync();
            await app.Run(app.TopAs<LoginViewModel>().RegisterCommand);
            var sms = app.TopAs<SmsValidationViewModel>();
            // The queued answer is taken by the picker that CountryClickCommand opens.
            app.Answer("1");
            await app.Run(sms.CountryClickCommand);
            await app.Do(() => sms.PhoneNumber.Value = "06 1111 1111");
            // The second argument is the command parameter.
            await app.Run(sms.SendSmsCommand, "captcha");
            // The server keeps the code under the international form of the number, so "06 1111
            // 1111" becomes "+31611111111": the leading 0 and the spaces are dropped and +31 is
            // put in front. The account's phoneNumber below shows the same form.
            await app.Do(() => sms.ValidationCode.Value = app.Server.SmsCode("+31611111111"));
            await app.Run(sms.VerifyCommand);

            var contact = app.TopAs<ContactAndBillViewModel>();
            // Two answers: the salutation picker takes the first and the country picker the
            // second.
            app.Answer("1", "Netherlands");
            await app.Run(contact.SalutationClickCommand);
            await app.Run(contact.CountryClickCommand);
            await app.Do(() =>
            {
                contact.FirstName.Value = "Ada";
                contact.LastName.Value = "Boot";
                contact.Address.Value = "Kade 2";
                contact.ZipCode.Value = "8861 AB";
                contact.City.Value = "Harlingen";
                // The BIC saved on the server for this IBAN (asserted below) is ABNANL2A, matching
                // its bank code ABNA.
                contact.IBAN.Value = "NL91ABNA0417164300";
            });
            // DirectlyCommand gives the direct-debit consent, which the server stores as
            // automatic_collection true.
            await app.Run(contact.DirectlyCommand);
            await app.Run(contact.NextCommand);

            var account = app.TopAs<AccountInformationViewModel>();
            await app.Do(() =>
            {
                account.Email.Value = account.RepeatEmail.Value = "a@b";
                account.Password.Value = account.RepeatPassword.Value = "secret123";
            });
            // Both field pairs are filled, yet Next stays disabled until CheckCommand ticks the
            // box.
            Assert.False(account.NextEnabled);
            await app.Run(account.CheckCommand);
            Assert.True(account.NextEnabled);
            // "a@b" is refused with the FieldInvalid text and the screen stays on top, so the same
            // view model can be corrected and sent again.
            await app.Run(account.NextCommand);
            Assert.Contains("FieldInvalid".Localize(), app.Output);
            Assert.Same(account, app.Top);

            await app.Do(() => account.Email.Value = account.RepeatEmail.Value = "ada@example.com");
            // After the account is created, the congratulations screen's Next logs the new account
            // in and opens Main.
            await app.Run(account.NextCommand);
            await app.Run(app.TopAs<CongratulationsViewModel>().NextCommand);

            Assert.NotNull(app.Presenter.Main);
            var user = app.Server.State.FindUser("ada@example.com");
            // The salutation answered with "1" arrives on the server as MALE.
            Assert.Equal("MALE", user.Account["salutations"].ToString());
            Assert.Equal("ABNANL2A", user.Account["bic"].ToString());
            Assert.True(user.Account["automatic_collection"].GetValue<bool>());
            Assert.Equal("+31611111111", user.Account["phoneNumber"].ToString());
        }

        // The tabs in order, Saldo only where the platform allows prepaid, the first tab as the code chooses.
        [Fact]
        public async Task MainTabsFollowThePlatformAndTheAccount()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            // The order is compared exactly, so adding, dropping or moving a tab breaks this
            // assertion.
            Assert.Equal(new[] { typeof(StartStopViewModel), typeof(LocationMapViewModel), typeof(HistoryViewModel), typeof(SaldoViewModel), typeof(SettingsViewModel) },
                app.Presenter.Tabs.Select(t => t.GetType()));
            Assert.IsType<StartStopViewModel>(app.Presenter.SelectedTab);

            // Prepaid is turned off on the first platform. After the restart the test continues as
            // a guest, where there is no Saldo tab and the map is the first tab instead of
            // StartStop.
            app.Server.State.Platforms[0]["accountPrepaidAllowed"] = false;
            await app.RestartAsync();
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            Assert.DoesNotContain(app.Presenter.Tabs, t => t is SaldoViewModel);
            Assert.IsType<LocationMapViewModel>(app.Presenter.SelectedTab);
        }

        // The settings menu opens the information pages; log out drops the saved account and the token.
        [Fact]
        public async Task SettingsOpensInformationPagesAndLogsOut()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync(remember: true);
            var settings = await SettingsTabAsync(app);
            // Counts every item of the single section, so a menu entry added or removed fails
            // here.
            Assert.Equal(6, settings.Sections.Single().Items.Count());

            await app.Run(settings.InformationCommand);
            var information = app.TopAs<InformationViewModel>();
            await app.Run(information.PrivacyCommand);
            await app.Run(information.TermsCommand);
            await app.Run(information.AboutCommand);
            Assert.Contains("[browser] https://laundry-portal.example/en/privacy/", app.Output);
            Assert.Contains("[browser] https://laundry-portal.example/en/terms-and-conditions/", app.Output);
            Assert.Contains("[browser] https://laundry-portal.example/en/about-us/", app.Output);
            // Back leaves the information screen so that LogoutCommand runs on settings.
            await app.Do(() => app.Presenter.Back());

            await app.Run(settings.LogoutCommand);
            Assert.IsType<LoginViewModel>(app.Top);
            Assert.Null(await Storage.GetSavedAccountAsync());
            // Logging out also ends the token on the server, which leaves its token list empty.
            Assert.Empty(app.Server.State.Tokens);
        }

        // The account overview shows the account and the subscription; an administrator edits the
        // personal details (an empty city is refused before any request).
        [Fact]
        public async Task AccountOverviewAndPersonalDetailsAreSaved()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            await app.Run((await AccountScreenAsync(app)).SubscriptionInfoCommand);
            var overview = app.TopAs<SubscriptionInfoViewModel>();
            // For each section, the values of its key/value rows in order. The first section
            // begins with the first name, last name and street, and the second holds the phone
            // number.
            var rows = overview.Sections.Select(s => s.Items.OfType<SettingsKeyValueRowModel>().Select(r => r.Value).ToList()).ToList();
            Assert.Equal(new[] { "Demo", "User", "Havenstraat 1" }, rows[0].Take(3));
            Assert.Contains("+31612345678", rows[1]);
            Assert.True(overview.Sections.First().Items.OfType<SettingsEditHeaderRowModel>().Single().EditVisible);

            await app.Run(overview.EditPersonalDetailsCommand);
            var details = app.TopAs<EditPersonalDetailsViewModel>();
            // An empty city is refused in the app with FieldInvalid, and the server still has
            // "Harlingen".
            await app.Do(() => details.City.Value = "");
            await app.Run(details.SaveCommand);
            Assert.Contains("FieldInvalid".Localize(), app.Output);
            Assert.Equal("Harlingen", app.Server.State.Users[0].Account["city"].ToString());

            await app.Do(() => details.City.Value = "Leeuwarden");
            await app.Run(details.SaveCommand);
            // Saving returns to the same overview instance, which shows the new city without being
            // opened again.
            Assert.Same(overview, app.Top);
            Assert.Equal("Leeuwarden", app.Server.State.Users[0].Account["city"].ToString());
            Assert.Contains("Leeuwarden", overview.Sections.First().Items.OfType<SettingsKeyValueRowModel>().Select(r => r.Value));
        }

        // A second number is validated by SMS and saved; a number is deleted, but the last one cannot be.
        [Fact]
        public async Task SecondPhoneNumberIsValidatedBySms()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            await app.Run((await AccountScreenAsync(app)).SubscriptionInfoCommand);
            await app.Run(app.TopAs<SubscriptionInfoViewModel>().EditDataCommand);
            var edit = app.TopAs<SubscriptionInfoEditViewModel>();
            // The add row appends a new edit row, so Last() picks the number being added.
            await app.Run(edit.Sections[0].Items.OfType<AddPhoneNumberRowModel>().Single().ClickCommand);
            var row = edit.Sections[0].Items.OfType<PhoneNumberEditRowModel>().Last();
            app.Answer("Netherlands +31"); // the picker's row text
            await app.Run(row.CountryClickCommand);
            await app.Do(() => row.Number = "0622222222");
            // The row passes itself as the parameter of its own command.
            await app.Run(row.ValidateCommand, row);

            var validate = app.TopAs<ValidatePhoneNumberViewModel>();
            await app.Run(validate.SendSMSCommand, "captcha");
            await app.Do(() => validate.ValidationCode.Value = app.Server.SmsCode("+31622222222"));
            await app.Run(validate.ValidateCommand);
            // A correct code closes the validation screen, returns to the same edit screen and
            // marks the row valid.
            Assert.Same(edit, app.Top);
            Assert.True(row.IsValid);

            // The single button row saves the list, and the server then holds both numbers.
            await app.Run(edit.Sections[0].Items.OfType<ButtonActionRowModel>().Single().ClickCommand);
            Assert.Equal(2, app.Server.State.Users[0].Subscription["mobile"].AsArray().Count);

            // Saving left the overview on top, so the edit screen is opened once more for the
            // deletion.
            await app.Run(app.TopAs<SubscriptionInfoViewModel>().EditDataCommand);
            edit = app.TopAs<SubscriptionInfoEditViewModel>();
            var first = edit.Sections[0].Items.OfType<PhoneNumberEditRowModel>().First();
            // With two numbers each one can be deleted. Once one is gone, the remaining number
            // loses its delete option.
            Assert.True(first.ShowDelete);
            await app.Run(first.DeleteCommand, first);
            Assert.False(edit.Sections[0].Items.OfType<PhoneNumberEditRowModel>().Single().ShowDelete);
            await app.Run(edit.Sections[0].Items.OfType<ButtonActionRowModel>().Single().ClickCommand);
            // The number that remains is the second one added above.
            Assert.Equal("+31622222222", app.Server.State.Users[0].Subscription["mobile"].AsArray().Single()["mobile"].ToString());
        }

        // The current password must match; the new one is used by the next start's log-in.
        [Fact]
        public async Task ChangedPasswordWorksAtTheNextLogIn()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync(remember: true);
            await app.Run((await AccountScreenAsync(app)).SubscriptionInfoCommand);
            await app.Run(app.TopAs<SubscriptionInfoViewModel>().EditPasswordCommand);
            var change = app.TopAs<ChangePasswordViewModel>();
            await app.Do(() =>
            {
                // A wrong current password is refused in the app and the server keeps "demo1234".
                change.CurrentPassword.Value = "nope12345";
                change.NewPassword.Value = change.NewPasswordRepeat.Value = "harbour2024";
            });
            await app.Run(change.SaveCommand);
            Assert.Contains("FieldInvalid".Localize(), app.Output);
            Assert.Equal("demo1234", app.Server.State.Users[0].Password);

            await app.Do(() => change.CurrentPassword.Value = "demo1234");
            await app.Run(change.SaveCommand);
            Assert.Equal("harbour2024", app.Server.State.Users[0].Password);

            // The restart logs in with the saved account, which only works because its stored
            // password was updated to the new one.
            await app.RestartAsync();
            Assert.NotNull(app.Presenter.Main);
            Assert.Equal("harbour2024", (await Storage.GetSavedAccountAsync()).Password);
        }

        // New bank details are refused without the direct-debit consent and saved with it.
        [Fact]
        public async Task PaymentDetailsNeedTheConsent()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            await app.Run((await SettingsTabAsync(app)).EditPaymentDetailsCommand);
            var payment = app.TopAs<EditPaymentDetailsViewModel>();
            // Consent starts as given for this account, so the first toggle withdraws it.
            Assert.True(payment.AgreeAutoCollect);
            await app.Run(payment.AgreeAutoCollectCommand);
            await app.Do(() => payment.IBAN.Value = "NL44RABO0123456789");
            // Without consent the new IBAN is refused and the server keeps the old one.
            await app.Run(payment.SaveCommand);
            Assert.Contains("PleaseSelectAutoCollect".Localize(), app.Output);
            Assert.Equal("NL91ABNA0417164300", app.Server.State.Users[0].Account["iban"].ToString());

            // Giving consent again lets the save through. The server records RABONL2U as the BIC
            // for the RABO bank code.
            await app.Run(payment.AgreeAutoCollectCommand);
            await app.Run(payment.SaveCommand);
            var account = app.Server.State.Users[0].Account;
            Assert.Equal("NL44RABO0123456789", account["iban"].ToString());
            Assert.Equal("RABONL2U", account["bic"].ToString());
            Assert.True(account["automatic_collection"].GetValue<bool>());
        }

        // The language chosen is saved on the subscription and sent as the language header, so the
        // server's texts and the web links follow it; the app's own labels follow it too.
        [Fact]
        public async Task LanguageIsSavedAndFollowedByTextsAndLinks()
        {
            await using var app = await AppSession.StartAsync();
            // "jan" is the second user (Users[1]) and starts in Dutch, which is why the server's
            // text is "Stroom" before the change.
            await app.LogInAsync("jan", "jan12345");
            var texts = Mvx.IoCProvider.Resolve<IPlatformService>();
            Assert.Equal("Stroom", texts.GetCachedText("EServiceType.ELECTRICITY").Text);
            await app.Run((await AccountScreenAsync(app)).LanguageCommand);
            var language = app.TopAs<LanguageViewModel>();
            // The label follows the picked language at once, before Save. Saving then returns to
            // the account screen.
            Assert.Equal("Opslaan", language.SaveLabel);
            app.Answer("English");
            await app.Run(language.LanguageClickCommand);
            Assert.Equal("Save", language.SaveLabel);
            await app.Run(language.SaveCommand);

            Assert.IsType<SubscriptionViewModel>(app.Top);
            Assert.Equal("en", app.Server.State.Users[1].Subscription["language"].ToString());
            Assert.Equal("Electricity", texts.GetCachedText("EServiceType.ELECTRICITY").Text);
            Assert.Equal("en", Localization.Strings.Culture.Name);
            // The privacy address now carries "/en/", read from the app settings after the change.
            Assert.Contains("/en/", Mvx.IoCProvider.Resolve<IAppSettings>().PrivacyUrl);
        }

        // The analytics answer at the first log-in is stored and read back at the next start; the
        // account screen's switch changes it.
        [Fact]
        public async Task AnalyticsConsentIsReadBackAtTheNextStart()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync(remember: true);
            // The first log-in stores the analytics answer as true.
            Assert.True(Storage.Get<bool>(Keys.AnalyticsEnabled));

            await app.RestartAsync();
            var account = await AccountScreenAsync(app);
            var box = account.Sections.Single().Items.OfType<CheckBoxRowModel>().Single();
            Assert.True(box.Checked);
            // The switch's row is the parameter. Toggling turns the stored answer off, and the
            // next start reads it back as unchecked.
            await app.Run(account.AnalyticsCommand, box);

            await app.RestartAsync();
            account = await AccountScreenAsync(app);
            Assert.False(account.Sections.Single().Items.OfType<CheckBoxRowModel>().Single().Checked);
        }

        // The account is ended on the server and the app is back at log-in, where it is unknown.
        [Fact]
        public async Task DeletedAccountIsGoneFromTheServer()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync(remember: true);
            await app.Run((await AccountScreenAsync(app)).DeleteAccountCommand);
            await app.Run(app.TopAs<DeleteAccountViewModel>().ConfirmCommand);

            Assert.IsType<LoginViewModel>(app.Top);
            // The server no longer knows "demo", and no account is left saved locally.
            Assert.Null(app.Server.State.FindUser("demo"));
            Assert.Null(await Storage.GetSavedAccountAsync());
            // Logging in again with the same name gets the server's unknown-user message.
            await app.LogInAsync();
            Assert.Contains("Unknown user name or e-mail address", app.Output);
        }

        /// <summary>
        /// Opens the account screen from the settings tab's subscription entry.
        /// </summary>
        private static async Task<SubscriptionViewModel> AccountScreenAsync(AppSession app)
        {
            await app.Run((await SettingsTabAsync(app)).SubscriptionCommand);
            return app.TopAs<SubscriptionViewModel>();
        }

        /// <summary>A new launch on the same data, with answers for the dialogs it asks.</summary>
        private static Task RestartAsync(AppSession app, params string[] answers)
        {
            // Answers are queued before StartAsync so that the dialogs asked during the launch
            // find them.
            HostSetup.Initialize();
            app.Answer(answers);
            return HostSetup.StartAsync();
        }

        /// <summary>
        /// The settings tab is looked up by type, so this works whether or not the Saldo tab is
        /// present.
        /// </summary>
        private static async Task<SettingsViewModel> SettingsTabAsync(AppSession app)
        {
            var tabs = app.Presenter.Tabs.ToList();
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is SettingsViewModel)));
            return app.TopAs<SettingsViewModel>();
        }
    }
}
