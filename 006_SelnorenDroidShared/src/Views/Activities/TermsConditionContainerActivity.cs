/*
 * Hosts the terms screen with no up button and sends the task to the background on back, so this
 * activity is not finished from here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;

namespace Selnoren.Droid.Shared.Views.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class TermsConditionContainerActivity : BaseActivity<TermsConditionContainerViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
        }

        public override void OnBackPressed()
        {
            // Base is not called, so back leaves this activity in place and backgrounds the whole
            // task.
            MoveTaskToBack(true);
        }
    }
}
