// Stand-in for MvvmCross (working replacement), written from its callers in this repo. Navigating builds the view
// model through the IoC (constructor injection), calls Prepare(), then Prepare(parameter), awaits Initialize(),
// and hands an MvxViewModelInstanceRequest to the IMvxViewPresenter resolved from the IoC. A navigation with a
// result completes when the view model is closed: with the result given to Close<TResult>, or with default(TResult)
// when it is closed by Close(viewModel).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>> _pendingResults =
            new ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>>();

        /// <summary>
        /// The presenter is called directly on the caller's thread. MvvmCross routes presenter
        /// calls through its IMvxViewDispatcher, which runs them on the UI thread.
        /// </summary>
        protected virtual IMvxViewPresenter ViewPresenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            return Navigate(typeof(TViewModel), presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            return Navigate(typeof(TViewModel), param, presentationBundle, cancellationToken);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            var closed = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = closed;
            _pendingResults.AddOrUpdate(viewModel, closed);
            using (cancellationToken.Register(() => closed.TrySetCanceled()))
            {
                viewModel.Prepare();
                viewModel.Prepare(param);
                await InitializeAndShow(viewModel, presentationBundle);
                var result = await closed.Task;
                return result is TResult typed ? typed : default;
            }
        }

        public async Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            return await InitializeAndShow(viewModel, presentationBundle);
        }

        public async Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = (IMvxViewModel<TParameter>)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await InitializeAndShow(viewModel, presentationBundle);
        }

        public Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            viewModel.Prepare();
            return InitializeAndShow(viewModel, presentationBundle);
        }

        public async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var closed = await ViewPresenter.Close(viewModel);
            if (_pendingResults.TryGetValue(viewModel, out var pending))
            {
                _pendingResults.Remove(viewModel);
                pending.TrySetResult(null);
            }
            return closed;
        }

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var closed = await ViewPresenter.Close(viewModel);
            _pendingResults.Remove(viewModel);
            viewModel.CloseCompletionSource?.TrySetResult(result);
            return closed;
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default)
        {
            return ViewPresenter.ChangePresentation(hint);
        }

        private async Task<bool> InitializeAndShow(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            var initialize = viewModel.Initialize();
            viewModel.InitializeTask = MvxNotifyTask.Create(initialize);
            await initialize;

            var request = new MvxViewModelInstanceRequest(viewModel)
            {
                PresentationValues = presentationBundle?.Data
            };
            return await ViewPresenter.Show(request);
        }
    }
}
