// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the first navigation of the
// app. With a parameter type, the hint is the parameter when it is a TParameter, otherwise default(TParameter).
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);
        Task StartAsync(object hint = null);
        bool IsStarted { get; }
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public MvxAppStart(IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        protected IMvxNavigationService NavigationService { get; }

        public bool IsStarted { get; private set; }

        /// <summary>Blocks until the first view model is shown (run off the caller's synchronization context).</summary>
        public void Start(object hint = null)
        {
            Task.Run(() => StartAsync(hint)).GetAwaiter().GetResult();
        }

        public async Task StartAsync(object hint = null)
        {
            await NavigateToFirstViewModel(hint);
            IsStarted = true;
        }

        protected virtual Task NavigateToFirstViewModel(object hint)
        {
            return NavigationService.Navigate<TViewModel>();
        }
    }

    public class MvxAppStart<TViewModel, TParameter> : MvxAppStart<TViewModel> where TViewModel : IMvxViewModel<TParameter>
    {
        public MvxAppStart(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        protected override Task NavigateToFirstViewModel(object hint)
        {
            return NavigationService.Navigate<TViewModel, TParameter>(hint is TParameter parameter ? parameter : default);
        }
    }
}
