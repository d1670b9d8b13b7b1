// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the presenter contract.
// The navigation service resolves IMvxViewPresenter from the IoC on every call; the presenter shows the view of a
// view model and runs its View* life cycle (ViewCreated, ViewAppearing, ...).
using System.Threading.Tasks;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>A view that picks its presentation attribute per request.</summary>
    public interface IMvxOverridePresentationAttribute
    {
        MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request);
    }
}
