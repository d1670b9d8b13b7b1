/*
 * Serves as the abstract base for the older map screens. It resolves the location service,
 * messenger and app settings, and holds the bindable location lists and the click flag.
 * GetMapItemsAsync builds a location query from the stored type filters, the sublabel and fixed
 * statuses, and turns the result into LocationModel items. Derived classes supply
 * LocationSelectedCommand and decide when to use PreloadedLocations instead of fetching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Services;
using Selnoren.Core.Services.Interfaces.API;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.Map
{
    public abstract class BaseMapViewModel : BaseViewModel
    {
        protected readonly ILocationService _locationService;
        protected readonly IMvxMessenger _messenger;

        /// <summary>
        /// When non-null, NearbySearchMapViewModel shows this list as-is and skips
        /// GetMapItemsAsync, so the stored type filters do not apply to it.
        /// </summary>
        private List<LocationModel> _preloadedLocations;
        public List<LocationModel> PreloadedLocations
        {
            get => _preloadedLocations;
            set
            {
                _preloadedLocations = value;
                RaisePropertyChanged(() => PreloadedLocations);
            }
        }

        private List<LocationModel> _mapItems;
        public List<LocationModel> MapItems
        {
            get => _mapItems;
            set
            {
                _mapItems = value;
                RaisePropertyChanged(() => MapItems);
            }
        }

        /// <summary>
        /// Starts true in the constructor, so location taps are allowed until a derived class
        /// clears it.
        /// </summary>
        private bool _allowClick;

        public bool AllowClick
        {
            get => _allowClick;
            set
            {
                _allowClick = value;
                RaisePropertyChanged(() => AllowClick);
            }
        }

        protected BaseMapViewModel()
        {
            _allowClick = true;

            _locationService = Mvx.IoCProvider.Resolve<ILocationService>();
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _appSettings = Mvx.IoCProvider.Resolve<IAppSettings>();
        }

        public abstract IMvxCommand LocationSelectedCommand { get; }

        /// <summary>
        /// A filter setting that was never stored reads as null and counts as on. With nothing
        /// stored, all three types CAMPING, HARBOR and OTHER are requested. With only the harbor
        /// setting false, the list is CAMPING and OTHER.
        /// </summary>
        public async Task<List<LocationModel>> GetMapItemsAsync()
        {
            var arrayTypes = new List<string>() { };

            var camping = LocalStorage.Get<bool?>(Keys.SettingFilterCamper);
            if (camping ?? true) { arrayTypes.Add("CAMPING"); }
            var harbor = LocalStorage.Get<bool?>(Keys.SettingFilterHarbor);
            if (harbor ?? true) { arrayTypes.Add("HARBOR"); }
            var others = LocalStorage.Get<bool?>(Keys.SettingFilterOther);
            if (others ?? true) { arrayTypes.Add("OTHER"); }

            // Types are sent only when the app has the camping/harbor filter, otherwise null. A
            // NONE or UNDEFINED sublabel is sent as null. Only ACTIVE and CLOSED locations are
            // asked for.
            var returnData = await _locationService.GetFilteredGpsLocationsAsync(new FilteredGpsLocation
            {
                Types = _appSettings.HasCampingHarborFilter ? arrayTypes : null,
                SubLabel = AppSettings.SubLabel == ESublabelConstants.NONE || AppSettings.SubLabel == ESublabelConstants.UNDEFINED ? null : AppSettings.SubLabel,
                Statuses = new List<string>
                {
                    ELocationStatus.ACTIVE.ToString(),
                    ELocationStatus.CLOSED.ToString()
                }
            });

            // A null service result becomes an empty list, so callers can enumerate the result
            // without a null check.
            return returnData?.Select(x => new LocationModel(x))
                       .ToList()
                   ?? new List<LocationModel>();
        }
    }
}
