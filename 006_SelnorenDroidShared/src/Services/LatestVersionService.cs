/*
 * Compares the installed build with a version string kept in local storage, and opens the app's
 * Play Store page. The version check reads the stored LatestVersion value and the package's
 * LongVersionCode. The store method tries the Play Store app first, then a browser URL.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;

namespace Selnoren.Droid.Shared.Services
{
    public class LatestVersionService : ILatestVersionService
    {
        private readonly ILocalStorageService _localStorageService;

        public LatestVersionService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        #region ILatestVersionService implementation

        public string PackageName => Application.Context.PackageName;

        /// <summary>
        /// Returns false only when a non-empty stored value differs from the version code; no
        /// stored value, or any exception, gives true. It runs synchronously.
        /// </summary>
        public bool IsUsingLatestVersionAsync(Core.Models.VersionTracking.Result result)
        {
            try
            {
                string unixString = _localStorageService.Get<string>(Keys.LatestVersion);

                // Invariant culture keeps the number as plain digits, so a stored '42' matches
                // version code 42 but '42.0' does not.
                var packageVersion = Application.Context.PackageManager
                    .GetPackageInfo(Application.Context.PackageName, 0)
                    .LongVersionCode.ToString(CultureInfo.InvariantCulture);

                //Empty is valid, usually it will be first start
                if (string.IsNullOrEmpty(unixString))
                {
                    return true;
                }

                // Plain text equality: any stored value that differs counts as not up to date,
                // whether it is lower or higher.
                var isAppUpToDate = unixString == packageVersion;
                return isAppUpToDate;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            //Assume everything is OK
            return true;
        }

        public Task OpenAppInStoreAsync(Core.Models.VersionTracking.Result result)
        {
            try
            {
                var marketUri = Uri.Parse($"market://details?id={PackageName}");
                var intent = new Intent(Intent.ActionView, marketUri);
                // Limiting the intent to the Play Store package keeps other market handlers from
                // taking it, and NewTask lets it start outside an activity task.
                intent.SetPackage("com.android.vending");

                intent.SetFlags(ActivityFlags.NewTask);
                // ResolveActivity is null when the Play Store app cannot handle the intent, so the
                // https page is opened instead.
                if (intent.ResolveActivity(Platform.CurrentActivity.PackageManager) != null)
                {
                    Platform.CurrentActivity.StartActivity(intent);
                }
                else
                {
                    //Market (Google play) app seems not installed, let's try to open a webbrowser
                    marketUri = Uri.Parse($"https://play.google.com/store/apps/details?id={PackageName}");
                    intent = new Intent(Intent.ActionView, marketUri);
                    Platform.CurrentActivity.StartActivity(intent);
                }
            }
            catch (ActivityNotFoundException)
            {
                //Well if this also fails, we have no other choice.
                var marketUri = Uri.Parse($"https://play.google.com/store/apps/details?id={PackageName}");
                // Fallback for when starting the store app throws; if this launch also fails, the
                // exception reaches the caller.
                var intent = new Intent(Intent.ActionView, marketUri);
                Platform.CurrentActivity.StartActivity(intent);
            }

            // Returns a finished task at once; nothing waits for the launched activity.
            return Task.FromResult(true);
        }

        #endregion ILatestVersionService implementation
    }
}
