/*
 * Generic activity base that exposes the MvvmCross view model as TViewModel by casting the untyped
 * one, and builds fluent binding sets against that type.
 */
using System;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views
{
    public abstract class BuildingBlockActivity<TViewModel> : BuildingBlockActivity, IMvxAndroidView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            // The cast throws if the untyped view model holds an object of another type; null
            // passes through.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected BuildingBlockActivity() : base()
        {
        }

        protected BuildingBlockActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MvxFluentBindingDescriptionSet<IMvxAndroidView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<IMvxAndroidView<TViewModel>, TViewModel>();
        }
    }
}
