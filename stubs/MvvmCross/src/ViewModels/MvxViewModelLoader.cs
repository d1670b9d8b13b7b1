// Stand-in for MvvmCross (working replacement), written from its callers in this repo: builds a view model for a
// view that has none (009 BuildingBlockActivity): through the IoC, then Prepare(), the saved state if any, and
// Initialize() started (LoadViewModel is synchronous, so InitializeTask tracks it).
using MvvmCross.IoC;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs = null);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest)
            {
                return instanceRequest.ViewModelInstance;
            }

            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            viewModel.Prepare();
            if (savedState != null)
            {
                viewModel.ReloadState(savedState);
            }
            viewModel.InitializeTask = MvxNotifyTask.Create(() => viewModel.Initialize());
            return viewModel;
        }
    }
}
