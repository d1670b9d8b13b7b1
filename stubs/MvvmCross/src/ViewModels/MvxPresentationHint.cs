// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the base of the hints
// handed to IMvxNavigationService.ChangePresentation and on to the presenter.
namespace MvvmCross.ViewModels
{
    public abstract class MvxPresentationHint
    {
        protected MvxPresentationHint() : this((MvxBundle)null)
        {
        }

        protected MvxPresentationHint(MvxBundle body)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; private set; }
    }
}
