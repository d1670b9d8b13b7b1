// Stand-in for the Android device (the host's part): the start, as the launcher activity and 006's BaseSetup do it. A
// fresh IoC container; the platform services (BaseSetup.InitializeFirstChance: 005's LocalStorageService and the
// console versions of 006's services), the WebBrowser and Email plugins, the presenter and MvvmCross's navigation;
// then Selnoren.Core.App, its Initialize, and the registered app start with LoginType.Login. Tests boot through
// BootAsync (with their own input and output) and drive the view models through RunAsync / InvokeAsync, which wait
// until the app has settled. The settings come from the environment: SELNOREN_BASE_URL, SELNOREN_STATUS_URL,
// SELNOREN_DATA_DIR.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Enums;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Host.Services;

namespace Selnoren.Host
{
    public static class HostSetup
    {
        /// <summary>The presenter of the app booted last.</summary>
        public static ConsolePresenter Presenter { get; private set; }

        /// <summary>The app's "main thread" of the app booted last.</summary>
        public static HostSynchronizationContext Context => Presenter?.Context;

        /// <summary>
        /// Boots the app without starting it: a fresh IoC container, the platform services, the presenter,
        /// Selnoren.Core.App and its Initialize. Input and output replace HostDevice's when given. A previous app's
        /// screens are ended first.
        /// </summary>
        public static ConsolePresenter Initialize(TextReader input = null, TextWriter output = null)
        {
            Shutdown();

            if (input != null)
            {
                HostDevice.Input = input;
            }
            if (output != null)
            {
                HostDevice.Output = output;
            }

            var iocProvider = MvxIoCProvider.Initialize();
            var context = new HostSynchronizationContext();
            var presenter = new ConsolePresenter(context);

            // What MvvmCross's setup registers: the presenter, the view model loader and the navigation service.
            iocProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            iocProvider.RegisterSingleton<IMvxViewModelLoader>(() => new MvxViewModelLoader());
            iocProvider.RegisterSingleton<IMvxNavigationService>(() => new MvxNavigationService());

            // BaseSetup.InitializeFirstChance: the platform services.
            iocProvider.RegisterSingleton<IAnalyticsService>(() => new AnalyticsService());
            iocProvider.LazyConstructAndRegisterSingleton<ILatestVersionService, LatestVersionService>();
            iocProvider.RegisterSingleton<IDeviceService>(() => new DeviceService());
            iocProvider.RegisterSingleton<IColorService>(() => new ColorService());
            iocProvider.LazyConstructAndRegisterSingleton<IDialogService, DialogService>();
            iocProvider.RegisterSingleton<IImageService>(() => new ImageService());
            iocProvider.RegisterSingleton<IStickyNotificationService>(() => new StickyNotificationService());
            iocProvider.RegisterSingleton<IFirebaseTokenHelper>(() => new FirebaseTokenHelper());
            iocProvider.RegisterSingleton<ILocalStorageService>(() => new Selnoren.Core.Services.LocalStorageService());
            iocProvider.RegisterSingleton<INotificationPermission>(() => new NotificationPermission());

            // The plugins.
            iocProvider.RegisterSingleton<IMvxWebBrowserTask>(() => new WebBrowserTask());
            iocProvider.RegisterSingleton<IMvxComposeEmailTask>(() => new ComposeEmailTask());

            var app = new Selnoren.Core.App();
            iocProvider.RegisterSingleton<IMvxApplication>(app);
            context.Run(() => app.Initialize());

            Presenter = presenter;
            return presenter;
        }

        /// <summary>Runs the registered app start with LoginType.Login, as the launcher activity does, and waits until the app has settled.</summary>
        public static async Task StartAsync(TimeSpan? timeout = null)
        {
            var presenter = Presenter ?? throw new InvalidOperationException("Initialize the host first.");
            var start = presenter.Context.Run(() => Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync(LoginType.Login));
            try
            {
                await start.ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                HostSynchronizationContext.Report(exception);
            }
            await presenter.WaitForIdleAsync(timeout).ConfigureAwait(false);
        }

        /// <summary>Boots and starts the app with the given input and output and waits until it has settled; returns the presenter.</summary>
        public static async Task<ConsolePresenter> BootAsync(TextReader input = null, TextWriter output = null, TimeSpan? timeout = null)
        {
            var presenter = Initialize(input, output);
            await StartAsync(timeout).ConfigureAwait(false);
            return presenter;
        }

        /// <summary>Ends the screens of the app booted last (their timers stop).</summary>
        public static void Shutdown()
        {
            Presenter?.Shutdown();
            Presenter = null;
        }

        /// <summary>Waits until the app booted last has settled.</summary>
        public static Task WaitForIdleAsync(TimeSpan? timeout = null)
        {
            return Presenter?.WaitForIdleAsync(timeout) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Runs a command as a tap on its button would, inside the app's main thread: an async command is awaited.
        /// Then waits until the app has settled. False when the command cannot run now (a disabled button).
        /// </summary>
        public static async Task<bool> RunAsync(ICommand command, object parameter = null, TimeSpan? timeout = null)
        {
            var presenter = Presenter ?? throw new InvalidOperationException("Initialize the host first.");
            if (!command.CanExecute(parameter))
            {
                return false;
            }

            var task = presenter.Context.Run(() =>
            {
                var asyncGeneric = command.GetType().GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxAsyncCommand<>));
                if (asyncGeneric != null)
                {
                    return (Task)asyncGeneric.GetMethod(nameof(IMvxAsyncCommand.ExecuteAsync)).Invoke(command, new[] { parameter });
                }
                if (command is IMvxAsyncCommand asyncCommand)
                {
                    return asyncCommand.ExecuteAsync(parameter);
                }
                command.Execute(parameter);
                return Task.CompletedTask;
            });

            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                HostSynchronizationContext.Report(exception);
            }
            await presenter.WaitForIdleAsync(timeout).ConfigureAwait(false);
            return true;
        }

        /// <summary>Runs an action of the app (setting a property, ...) inside its main thread, then waits until the app has settled.</summary>
        public static async Task InvokeAsync(Action action, TimeSpan? timeout = null)
        {
            var presenter = Presenter ?? throw new InvalidOperationException("Initialize the host first.");
            presenter.Context.Run(action);
            await presenter.WaitForIdleAsync(timeout).ConfigureAwait(false);
        }
    }
}
