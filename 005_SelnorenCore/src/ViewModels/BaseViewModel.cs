using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Authentication;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.Models.UI;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Login;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Selnoren.Core.ViewModels
{
    /// <summary>
    /// Base of every screen. Services come from the Mvx container on first use; the title and the
    /// toolbar items are read again each time the screen appears, so they follow a language change.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel
    {
        protected IMvxNavigationService _mvxNavigationService;
        protected IAppSettings _appSettings;

        private IDialogService _dialogService;
        private ILocalStorageService _localStorage;
        private IAccountService _accountService;
        private IPlatformService _platformService;
        private IAnalyticsService _analyticsService;

        private MvxNotifyTask _taskNotifier;
        private string _viewTitle;
        private IEnumerable<MenuItem> _menuItems;

        protected BaseViewModel()
        {
            _mvxNavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }

        #region Services

        protected IAppSettings AppSettings => _appSettings ?? (_appSettings = Mvx.IoCProvider.Resolve<IAppSettings>());

        protected IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        protected ILocalStorageService LocalStorage => _localStorage ?? (_localStorage = Mvx.IoCProvider.Resolve<ILocalStorageService>());

        protected IAccountService AccountService => _accountService ?? (_accountService = Mvx.IoCProvider.Resolve<IAccountService>());

        protected IPlatformService PlatformService => _platformService ?? (_platformService = Mvx.IoCProvider.Resolve<IPlatformService>());

        protected IAnalyticsService AnalyticsService => _analyticsService ?? (_analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>());

        #endregion

        #region Bindings

        /// <summary>
        /// The running task of the screen; the view shows a loader while it is not completed.
        /// </summary>
        public MvxNotifyTask TaskNotifier
        {
            get => _taskNotifier;
            set
            {
                _taskNotifier = value;
                RaisePropertyChanged(() => TaskNotifier);
            }
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public IEnumerable<MenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                _menuItems = value;
                RaisePropertyChanged(() => MenuItems);
            }
        }

        public bool NeedsRefresh { get; set; }

        public MvxInteraction<BaseOverlay> OverlayInteraction { get; } = new MvxInteraction<BaseOverlay>();

        public MvxInteraction<Dialog> DialogInteraction { get; } = new MvxInteraction<Dialog>();

        public MvxInteraction LanguageInteraction { get; } = new MvxInteraction();

        public virtual IMvxCommand CloseCommand => new MvxCommand(async () => await CloseAsync());

        /// <summary>
        /// Closes the whole stack the screen is part of, such as the registration steps.
        /// </summary>
        public IMvxCommand CloseStackCommand => new MvxCommand(async () => await ChangePresentationAsync(new CloseStackPresentationHint()));

        #endregion

        #region Template methods

        public virtual string GetTitle()
        {
            return null;
        }

        public virtual IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>();
        }

        /// <summary>
        /// Reads the title and the toolbar items again; screens with their own labels add them.
        /// </summary>
        public virtual void UpdateLabels()
        {
            ViewTitle = GetTitle();
            MenuItems = GetMenuItems();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            UpdateLabels();
        }

        #endregion

        #region Navigation

        protected Task NavigateAsync<TViewModel>() where TViewModel : IMvxViewModel
        {
            return _mvxNavigationService.Navigate<TViewModel>();
        }

        protected Task NavigateAsync<TViewModel, TParameter>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter>
        {
            return _mvxNavigationService.Navigate<TViewModel, TParameter>(parameter);
        }

        protected Task<TResult> NavigateAsync<TViewModel, TParameter, TResult>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            return _mvxNavigationService.Navigate<TViewModel, TParameter, TResult>(parameter);
        }

        protected Task ChangePresentationAsync(MvxPresentationHint hint)
        {
            return _mvxNavigationService.ChangePresentation(hint);
        }

        protected Task CloseAsync()
        {
            return _mvxNavigationService.Close(this);
        }

        #endregion

        /// <summary>
        /// Shows an error to the user. A session that can no longer be renewed or that the server
        /// refuses (AuthenticationException) sends the user to the log-in screen, which returns
        /// here afterwards. An app error shows its text: the server's description, or the
        /// translation of its ExceptionCode name. A network failure, an unexpected HTTP status and
        /// anything else each show a general text.
        /// </summary>
        protected void HandleExceptionAsync(Exception exception)
        {
            switch (exception)
            {
                case AuthenticationException _:
                    DialogService.Alert("TokenRefreshError".Localize(), async () => await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back));
                    break;
                case RaltelorException raltelorException:
                    DialogService.Alert(raltelorException.Message.Localize());
                    break;
                case HttpRequestException _:
                    DialogService.Alert("InternetConnectionFault".Localize());
                    break;
                case HttpException _:
                    DialogService.Alert("ServerConnectionError".Localize());
                    break;
                default:
                    DialogService.Alert("UnknownError".Localize());
                    break;
            }
        }
    }

    public abstract class BaseViewModel<TParameter> : BaseViewModel, IMvxViewModel<TParameter>
    {
        public virtual void Prepare(TParameter parameter)
        {
        }
    }

    public abstract class BaseViewModel<TParameter, TResult> : BaseViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
        /// <summary>
        /// Set by the navigation service; the screen completes it with its result before closing.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
