/*
 * Configures MvvmCross for the Android apps that derive from this abstract class. It sets the view
 * presenter, routes Microsoft logging through Serilog to the Android log, and registers the
 * platform services in the IoC container. It also adds an extra view-model assembly and custom
 * binding targets. The registrations happen in InitializeFirstChance, early in setup, so they can
 * be resolved later, including the IDialogService that BaseApp.Receiver resolves.
 */
using System;
using System.Collections.Generic;
using Google.Android.Material.Chip;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Droid.Shared.Presenter;
using Selnoren.Droid.Shared.Services;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Extensions.Logging;
using Microsoft.Extensions.Logging;
using MvvmCross.IoC;
using System.Linq;
using Android.Widget;
using Selnoren.Droid.Shared.Bindings;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Helpers;
using Selnoren.Droid.Shared.Helpers;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using MvvmCross.DroidX.RecyclerView;
using Selnoren.Apps.Domain;
using MvvmCross.Exceptions;

namespace Selnoren.Droid.Shared
{
    public abstract class BaseSetup : MvxAndroidSetup<Core.App>
    {
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new AndroidPresenter(AndroidViewAssemblies);
        }

        protected override ILoggerProvider CreateLogProvider()
        {
            return new SerilogLoggerProvider();
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            // The ":l" format makes Serilog print strings literally, without quotes. Each event
            // becomes "[Level] message", followed by a newline and any exception text.
            string message = "[{Level}] {Message:l}{NewLine:l}{Exception:l}";
            // The Android sink accepts Verbose, but the Debug minimum level still drops Verbose
            // events before they reach it.
            var loggerConfiguration = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.AndroidLog(LogEventLevel.Verbose, message);

            // This must run before the factory is created: a SerilogLoggerFactory built without a
            // logger writes to the static Log.Logger.
            Log.Logger = loggerConfiguration.CreateLogger();

            return new SerilogLoggerFactory();
        }

        /// <summary>
        /// The base call runs first, then these platform implementations are registered against
        /// interfaces the core and shared code resolve.
        /// </summary>
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeFirstChance(iocProvider);

            iocProvider.RegisterSingleton<Core.Services.Interfaces.IAnalyticsService>(() => new Services.AnalyticsService());

            // Lazy construction builds the service through the container on first resolve, so its
            // constructor dependencies are injected.
            iocProvider.LazyConstructAndRegisterSingleton<Core.Services.Interfaces.ILatestVersionService, Services.LatestVersionService>();

            iocProvider.RegisterSingleton<Core.Services.Interfaces.API.IDeviceService>(() => new Services.DeviceService());

            iocProvider.RegisterSingleton<IColorService>(() => new ColorService());

            // The dialog service is constructed lazily through the container. BaseApp.Receiver
            // resolves it to show foreground push messages.
            iocProvider.LazyConstructAndRegisterSingleton<IDialogService, DialogService>();

            iocProvider.RegisterSingleton<IImageService>(() => new ImageService());

            iocProvider.RegisterSingleton<IStickyNotificationService>(() => new StickyNotificationService());

            iocProvider.RegisterSingleton<IFirebaseTokenHelper>(() => new FirebaseTokenHelper());

            iocProvider.RegisterSingleton<ILocalStorageService>(() => new LocalStorageService());

            iocProvider.RegisterSingleton<INotificationPermission>(() => new NotificationPermission());
        }

        public override IEnumerable<System.Reflection.Assembly> GetViewModelAssemblies()
        {
            // The base assemblies are kept, and the assembly holding LoginContainerViewModel is
            // added so view models there are also discovered.
            var assemblies = base.GetViewModelAssemblies().ToList();

            assemblies.Add(typeof(LoginContainerViewModel).Assembly);

            return assemblies;
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);

            // BindTextSize(null) supplies the binding name. The lambda receives the TextView and
            // wraps it in the custom text-size target binding.
            registry.RegisterCustomBindingFactory<TextView>(CustomBindingExtensions.BindTextSize(null), image => new TextViewTextSizeBindings(image));
            // Chips bound under the FilterType name get a FilterTypeButtonBinding target.
            registry.RegisterCustomBindingFactory<Chip>(CustomBindingExtensions.BindFilterType(null), view => new FilterTypeButtonBinding(view));
            
        }
    }
}
