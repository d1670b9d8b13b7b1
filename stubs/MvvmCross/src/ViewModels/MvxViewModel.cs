// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the base view model with
// its virtual life cycle; every step does nothing unless overridden.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
        }

        public MvxNotifyTask InitializeTask { get; set; }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        public void SaveState(IMvxBundle state)
        {
            SaveStateToBundle(state);
        }

        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        protected virtual void SaveStateToBundle(IMvxBundle bundle)
        {
        }

        protected virtual void ReloadFromBundle(IMvxBundle state)
        {
        }
    }
}
