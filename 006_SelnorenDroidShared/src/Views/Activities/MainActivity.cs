/*
 * Hosts the main bottom-navigation screen and reacts to an invoice-paid deep link, stored push
 * notifications and the soft keyboard. OnCreate registers the Syncfusion license, shows the
 * initial view models on a fresh start and jumps to a tab for the deep link. OnResume starts
 * observing the keyboard and shows any push payload saved under the "push" preference; OnPause
 * stops observing. OnChanged hides the bottom navigation while the keyboard is shown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using Selnoren.Core.Extensions;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.ViewModels.Main;
using MvvmCross;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Keyboard;
using Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared.Views.Activities
{
    [Activity(LaunchMode = LaunchMode.SingleTask, Exported = true, WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView },     DataHost = "invoicepaid", DataScheme = "REPLACESCHEME", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class MainActivity : BaseActivity<MainViewModel>, BottomNavigationView.ITabLocalizer, IObserver
    {
        private KeyboardTrigger _keyboardTrigger;

        protected override int BottomNavigationTitleTypeFaceResourceId => Resource.Font.poppins_regular;

        public override bool HasBottomNavigation => true;

        protected override void OnCreate(Bundle bundle)
        {
            // Calls both view-id generators 1000 times and discards the results before
            // base.OnCreate runs, so later generated ids come from further along the counters.
            for (var j = 0; j < 1000; j++)
            {
                AndroidX.Core.View.ViewCompat.GenerateViewId();
                View.GenerateViewId();
            }

            base.OnCreate(bundle);

            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            BottomNavigation.TabLocalizer = this;

            // A null bundle means a fresh start rather than a re-creation, so the initial view
            // models are shown only once.
            if (bundle == null)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute();
            }

            // A VIEW intent whose host is "invoicepaid" selects tab index 3, the fourth tab.
            if (Intent != null && Intent.Action == Intent.ActionView && Intent.Data != null && Intent.Data.Host.Equals("invoicepaid"))
            {
                BottomNavigation.SetCurrentItem(3, true);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // A new trigger is created on every resume and its observer is removed in OnPause.
            _keyboardTrigger = new KeyboardTrigger(this);
            _keyboardTrigger.Observe(this, this);

            if (Preferences.ContainsKey("push"))
            {
                var content = Preferences.Get("push", string.Empty);
                // The payload is removed before it is shown so it appears only once; an empty
                // value is discarded without a dialog.
                Preferences.Remove("push");

                if (!string.IsNullOrEmpty(content))
                {
                    var data = JsonConvert.DeserializeObject<MyFirebaseMessagingService.ApiNotification>(content);

                    // The notification's ChatId is passed as the dialog's data argument alongside
                    // its action.
                    Mvx.IoCProvider.Resolve<IDialogService>().PushNotification(data.Title, data.Body, action: data.Action, data: data.ChatId);
                }
            }
        }

        protected override void OnPause()
        {
            _keyboardTrigger?.RemoveObserver(this);

            base.OnPause();
        }

        #region BottomNavigation

        public string Localize(string title, int index)
        {
            // Returns null for a null title; otherwise returns the localized title.
            return title?.Localize();
        }

        #endregion BottomNavigation


        #region IObserver

        public void OnChanged(Java.Lang.Object p0)
        {
            var value = p0 as KeyboardTrigger.KeyboardTriggerValue;

            if (value != null)
            {
                // When the keyboard is shown the bar fades out with duration 0; any other status
                // fades it back in with duration 150.
                if (value.Status == KeyboardTrigger.StatusEnum.SHOW)
                {
                    BottomNavigation.FadeOut(0, true);
                }
                else
                {
                    BottomNavigation.FadeIn(150, true);
                }
            }
        }

        #endregion IObserver
    }
}
