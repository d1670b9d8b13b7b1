// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the core application.
// Initialize() registers the app's services; RegisterAppStart puts an IMvxAppStart in the IoC (built lazily, so
// IMvxNavigationService may be registered after Initialize, before the start is resolved).
namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, MvxAppStart<TViewModel>>();
        }

        protected void RegisterAppStart<TViewModel, TParameter>() where TViewModel : IMvxViewModel<TParameter>
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, MvxAppStart<TViewModel, TParameter>>();
        }
    }
}
