/*
 * Portrait-only login container activity, bound to LoginContainerViewModel through BaseActivity,
 * that hides the action bar's up arrow, unlike LoginBackContainerActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;

namespace Selnoren.Droid.Shared.Views.Activities
{
    /// <summary>
    /// AdjustPan shifts the window to keep the focused field visible instead of resizing the
    /// layout.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LoginContainerActivity : BaseActivity<LoginContainerViewModel>
    {
        protected override void OnCreate(Bundle? bundle)
        {
            base.OnCreate(bundle);
            
            // Dit moet na de base call, omdat de SupportActionBar anders null is
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
        }
    }
}
