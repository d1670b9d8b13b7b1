/*
 * Hosts the registration flow with a close icon in place of the up arrow. The close icon finishes
 * the activity, while the back button sends the whole task to the background instead.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;

namespace Selnoren.Droid.Shared.Views.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class RegisterContainerActivity : BaseActivity<RegisterContainerViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_close);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Tapping the close icon finishes only this activity, returning to whatever lies
                // beneath it in the task.
                Finish();

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Overriding without calling base means back never finishes this activity; the task
            // moves to the background instead.
            MoveTaskToBack(true);
        }
    }
}
