/*
 * Registers the shared settings object, the repositories, the API services and one messenger hub
 * in the MvvmCross container, then sets the login view model as the start screen. Repositories and
 * services are registered lazily: each is built on its first resolve and reused afterwards, and
 * its constructor dependencies are resolved at that moment. The settings are registered eagerly
 * and first because repositories take IApiSettings in their constructors.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Infrastructure.Api;
using Selnoren.Core.Enums;
using Selnoren.Core.Services.API;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Login;

namespace Selnoren.Core
{
    /// <summary>
    /// The MvvmCross application of the core. The platform setup registers its own services
    /// (local storage, dialogs, images…) first; this adds the settings, the repositories and the
    /// API services, and starts at the login screen.
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // IoCConstruct resolves AppConfiguration's constructor arguments right away, so
            // anything it needs must already be registered by the platform setup.
            var configuration = Mvx.IoCProvider.IoCConstruct<AppConfiguration>();
            Mvx.IoCProvider.RegisterSingleton<IApiSettings>(configuration);
            // The same instance serves both interfaces, so a value read through either one is
            // shared.
            Mvx.IoCProvider.RegisterSingleton<IAppSettings>(configuration);

            // A missing dependency, such as ILocalStorageService from the platform setup, shows up
            // only when the repository is first resolved, not here.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountRepository, AccountRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IConnectorRepository, ConnectorRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IGraphicRepository, GraphicRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILocationRepository, LocationRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILoginRepository, LoginRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMessagingRepository, MessagingRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPlatformRepository, PlatformRepository>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReservationRepository, ReservationRepository>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountService, AccountService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IConnectorService, ConnectorService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IGraphicService, GraphicService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILocationService, LocationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMessagingService, MessagingService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPlatformService, PlatformService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReservationService, ReservationService>();

            // Created eagerly so that every subscriber and publisher resolves the same hub.
            Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());

            RegisterAppStart<LoginViewModel, LoginType>();
        }
    }
}
