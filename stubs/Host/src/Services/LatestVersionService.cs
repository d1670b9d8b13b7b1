// Stand-in for the Android device (the host's part): the version check. As 006's LatestVersionService, the version
// stored under Keys.LatestVersion is compared with this install's version code (AppInfo.BuildString of the
// Xamarin.Essentials stand-in); nothing stored, or any failure, counts as up to date. Opening the store prints the
// Play Store link the phone would open.
using System;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces;
using Xamarin.Essentials;

namespace Selnoren.Host.Services
{
    public class LatestVersionService : ILatestVersionService
    {
        private readonly ILocalStorageService _localStorageService;

        public LatestVersionService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public string PackageName => AppInfo.PackageName;

        public bool IsUsingLatestVersionAsync(Core.Models.VersionTracking.Result result)
        {
            try
            {
                string unixString = _localStorageService.Get<string>(Keys.LatestVersion);

                var packageVersion = AppInfo.BuildString;

                //Empty is valid, usually it will be first start
                if (string.IsNullOrEmpty(unixString))
                {
                    return true;
                }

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
            HostDevice.WriteLine($"[store] market://details?id={PackageName}");
            return Task.FromResult(true);
        }
    }
}
