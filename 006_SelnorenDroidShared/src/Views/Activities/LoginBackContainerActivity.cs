/*
 * Portrait-only login container activity, bound to LoginBackContainerViewModel through
 * BaseActivity, that shows the action bar's up arrow.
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
    public class LoginBackContainerActivity : BaseActivity<LoginBackContainerViewModel>
    {
        protected override void OnCreate(Bundle? bundle)
        {
            base.OnCreate(bundle);
            
            // Dit moet na de base call, omdat de SupportActionBar anders null is
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }
    }
}
