// Stand-in for MvvmCross (working replacement), written from its callers in this repo: asks the presenter to
// switch to the page (tab) of a view model type.
using System;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters.Hints
{
    public class MvxPagePresentationHint : MvxPresentationHint
    {
        public MvxPagePresentationHint(Type viewModel)
        {
            ViewModel = viewModel;
        }

        public Type ViewModel { get; set; }
    }
}
