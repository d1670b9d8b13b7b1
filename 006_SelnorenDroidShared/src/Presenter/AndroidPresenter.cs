using Android.App;
using AndroidX.AppCompat.App;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Selnoren.Core.PresentationHints;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using Selnoren.Droid.Shared.Views.Activities;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Syretia.BuildingBlocks.Mobile.Droid;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Selnoren.Core.ViewModels.Main;

namespace Selnoren.Droid.Shared.Presenter
{
    /// <summary>
    /// Adjusts MvvmCross navigation so that login and main activities replace each other instead of
    /// stacking.
    /// </summary>
    public class AndroidPresenter : BuildingBlockAndroidPresenter
    {
        public AndroidPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }

        public override Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is CloseStackPresentationHint)
            {
                // Closing the stack finishes only the current activity.
                CurrentActivity.Finish();
                return Task.FromResult(true);
            }
            else if (hint is MvxPagePresentationHint pageHint)
            {
                //If ViewModel type is not in BottomTab, let MVX handle the navigation.
                if (CurrentActivity is BuildingBlockActivity currentActivity
                    && currentActivity.HasBottomNavigation)
                {
                    //Otherwise change tab

                    currentActivity.BottomNavigation.SetCurrentItem(pageHint.ViewModel, true);
                    return Task.FromResult(true);
                }
            }

            return base.ChangePresentation(hint);
        }

        protected override Task<bool> ShowActivity(System.Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request)
        {
            try
            {
                if (CurrentActivity == null)
                    return base.ShowActivity(view, attribute, request);

                //If we're opening a mainactivity and the current Activity is a login-activity, finish the login activity
                if (CurrentActivity.GetType() == typeof(LoginContainerActivity)
                    && request.ViewModelType == typeof(MainViewModel))
                {
                    // Captured before base.ShowActivity so that the login activity is the one
                    // finished, even if CurrentActivity changes once the new activity starts. The
                    // new activity is started before the old one finishes.
                    AppCompatActivity viewController = CurrentActivity;

                    //We're opening the main activity, so just redirect...
                    base.ShowActivity(view, attribute, request);
                    viewController.Finish();

                   return Task.FromResult(false);
                }
                else if (CurrentActivity.GetType() == typeof(MainActivity)
                    && request.ViewModelType == typeof(LoginContainerViewModel))
                {
                    // Same ordering as above, in the opposite direction from main to login.
                    AppCompatActivity viewController = CurrentActivity;

                    //We're opening a new login-activity, so just redirect...
                    base.ShowActivity(view, attribute, request);
                    viewController.Finish();

                    return Task.FromResult(false);
                }

            }
            catch (Exception)
            {
                //Just continue and don't care. Things are getting broken 
                //with the other Apps that are based on this "Building Block".. :-)
            }

            return base.ShowActivity(view, attribute, request);
        }
    }
}
