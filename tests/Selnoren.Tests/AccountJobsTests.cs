using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.ViewModels;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Host;
using Xamarin.Essentials;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Issue 6: start checks, log in, guest, terms, registration, main tabs, settings and account screens.</summary>
    public class AccountJobsTests
    {
        private class DeniedPermission : Permissions.BasePlatformPermission, INotificationPermission
        {
            public bool Requested;
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Denied);
            public override Task<PermissionStatus> RequestAsync() { Requested = true; return Task.FromResult(PermissionStatus.Granted); }
        }

        private static ILocalStorageService Storage => Mvx.IoCProvider.Resolve<ILocalStorageService>();

        // Job 1: the notification permission is asked when not granted, maintenance holds the start until it ends,
        // and an outdated version asks to update before logging in.
        [Fact]
        public async Task StartChecksPermissionMaintenanceAndVersion()
        {
            await using var app = await AppSession.StartAsync(server => server.SetMaintenance(true));
            var maintenance = app.TopAs<MaintenanceViewModel>();

            app.Server.SetMaintenance(false);
            await app.Do(() => { maintenance.ViewDisappearing(); maintenance.ViewAppearing(); });
            Assert.IsType<LoginViewModel>(app.Top);

            var permission = new DeniedPermission();
            HostSetup.Initialize();
            Mvx.IoCProvider.RegisterSingleton<INotificationPermission>(permission);
            await HostSetup.StartAsync();
            Assert.True(permission.Requested);

            Storage.Set(Keys.LatestVersion, "2");
            app.Answer("Confirm");
            await app.RestartAsync();
            Assert.Contains("[store] market://details?id=", app.Output);

            Storage.Set(Keys.LatestVersion, "2");
            await app.LogInAsync(remember: true);
            app.Answer("Cancel");
            await app.RestartAsync();
            Assert.NotNull(app.Presenter.Main);
        }

        // Job 2: wrong password refused with the server's text, empty password refused before any request, a good
        // log-in opens Main, "remember me" logs in again at the next start (and without it the start stays at log-in).
        [Fact]
        public async Task LogInRefusesMistakesAndRemembersTheAccount()
        {
            await using var app = await AppSession.StartAsync();
            var tokens = app.Server.State.Tokens.Count;
            Assert.Null(await app.LogInAsync(password: ""));
            Assert.Contains("PasswordRequired", app.Output);
            Assert.Equal(tokens, app.Server.State.Tokens.Count);

            Assert.Null(await app.LogInAsync(password: "wrong"));
            Assert.Contains("Wrong password", app.Output);
            Assert.Null(await Storage.GetSavedAccountAsync());

            Assert.NotNull(await app.LogInAsync(remember: false));
            await app.RestartAsync();
            Assert.IsType<LoginViewModel>(app.Top);

            await app.LogInAsync(remember: true);
            await app.RestartAsync();
            Assert.IsType<MainViewModel>(app.Presenter.Main);
            Assert.Equal("demo", (await Storage.GetSavedAccountAsync()).Username);
        }

        // Job 3: a guest reaches Main; screens that need an account show the log-in overlay.
        [Fact]
        public async Task GuestSeesTheLogInOverlayOnAccountTabs()
        {
            await using var app = await AppSession.StartAsync();
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            Assert.NotNull(app.Presenter.Main);

            var tabs = app.Presenter.Tabs.ToList();
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is HistoryViewModel)));
            Assert.IsType<LoginOverlay>(app.Presenter.Overlay);
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is SaldoViewModel)));
            Assert.IsType<LoginOverlay>(app.Presenter.Overlay);
        }

        // Job 4 (and 32 as a guest): the chosen language goes into the forgot-password link.
        [Fact]
        public async Task ForgotPasswordLinkCarriesTheChosenLanguage()
        {
            await using var app = await AppSession.StartAsync();
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            var settings = await SettingsTabAsync(app);
            await app.Run(settings.LanguageCommand);
            var language = app.TopAs<LanguageViewModel>();
            app.Answer("Nederlands");
            await app.Run(language.LanguageClickCommand);
            await app.Run(language.SaveCommand);
            await app.Run(settings.LoginCommand);

            await app.Run(app.TopAs<LoginViewModel>().ForgotPasswordCommand);
            Assert.Contains("[browser] https://laundry-portal.example/nl/forgot-password", app.Output);
        }

        // Job 7: the tabs in order, Saldo only where the platform allows prepaid, the first tab as the code chooses.
        [Fact]
        public async Task MainTabsFollowThePlatformAndTheAccount()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            Assert.Equal(new[] { typeof(StartStopViewModel), typeof(LocationMapViewModel), typeof(HistoryViewModel), typeof(SaldoViewModel), typeof(SettingsViewModel) },
                app.Presenter.Tabs.Select(t => t.GetType()));
            Assert.IsType<StartStopViewModel>(app.Presenter.SelectedTab);

            app.Server.State.Platforms[0]["accountPrepaidAllowed"] = false;
            await app.RestartAsync();
            await app.Run(app.TopAs<LoginViewModel>().SkipLoginCommand);
            Assert.DoesNotContain(app.Presenter.Tabs, t => t is SaldoViewModel);
            Assert.IsType<LocationMapViewModel>(app.Presenter.SelectedTab);
        }

        // Job 23 and 40: the settings menu opens the information pages; log out drops the saved account and the token.
        [Fact]
        public async Task SettingsOpensInformationPagesAndLogsOut()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync(remember: true);
            var settings = await SettingsTabAsync(app);
            Assert.Equal(5, settings.Sections.Single().Items.Count());

            await app.Run(settings.InformationCommand);
            var information = app.TopAs<InformationViewModel>();
            await app.Run(information.PrivacyCommand);
            await app.Run(information.TermsCommand);
            await app.Run(information.AboutCommand);
            Assert.Contains("[browser] https://laundry-portal.example/en/privacy/", app.Output);
            Assert.Contains("[browser] https://laundry-portal.example/en/terms-and-conditions/", app.Output);
            Assert.Contains("[browser] https://laundry-portal.example/en/about-us/", app.Output);
            await app.Do(() => app.Presenter.Back());

            await app.Run(settings.LogoutCommand);
            Assert.IsType<LoginViewModel>(app.Top);
            Assert.Null(await Storage.GetSavedAccountAsync());
            Assert.Empty(app.Server.State.Tokens);
        }

        private static async Task<SettingsViewModel> SettingsTabAsync(AppSession app)
        {
            var tabs = app.Presenter.Tabs.ToList();
            await app.Do(() => app.Presenter.SelectTab(tabs.FindIndex(t => t is SettingsViewModel)));
            return app.TopAs<SettingsViewModel>();
        }
    }
}
