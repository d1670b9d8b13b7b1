/*
 * Loads top-level locations for the list search screen and groups them by top-level name.
 * GetDataAsync builds a type filter from stored settings, asks the location service for booked and
 * available GPS locations, and returns one sorted LocationModel per group. Selecting a group that
 * has exactly one location opens StartStop directly, once a saved account is found; any larger
 * group opens the sub-location list with that group's locations. The filter command opens a dialog
 * whose action runs Initialize again, so new settings are read and the lists are replaced.
 */
using Selnoren.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Core.Extensions;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.Models;
using MvvmCross.Commands;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Models.Dialog;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.List
{
    public class
        SearchLocationsListViewModel : BaseSearchLocationsListViewModel
    {
        public override async Task<List<LocationModel>> GetDataAsync()
        {

            var locationFilters = new List<string>();

            // The ?? true treats a setting that was never stored as enabled, so with no stored
            // values CAMPING, HARBOR and OTHER are all requested.
            if (LocalStorage.Get<bool?>(Keys.SettingFilterCamper) ?? true)
            {
                locationFilters.Add("CAMPING");
            }

            if (LocalStorage.Get<bool?>(Keys.SettingFilterHarbor) ?? true)
            {
                locationFilters.Add("HARBOR");
            }

            if (LocalStorage.Get<bool?>(Keys.SettingFilterOther) ?? true)
            {
                locationFilters.Add("OTHER");
            }

            // Types is sent only when HasCampingHarborFilter is set, and is null otherwise.
            // SubLabel is forwarded only when it is Both or ShowCategory, and any other value
            // becomes null. Statuses is fixed to BOOKED and AVAILABLE.
            var gpsLocations = await _locationService.GetFilteredGpsLocationsAsync(new FilteredGpsLocation()
            {
                Types = _appSettings.HasCampingHarborFilter ? locationFilters : null,
                SubLabel = AppSettings.SubLabel == ESublabelConstants.Both || AppSettings.SubLabel == ESublabelConstants.ShowCategory ? AppSettings.SubLabel : null,
                Statuses = new List<string>() { ELocationStatus.BOOKED.ToString(), ELocationStatus.AVAILABLE.ToString() }
            });

            // GPS locations with TopLevelName "B", "A" and "A" become two models: "A" holding two
            // locations and "B" holding one. The models are then ordered by Name.
            var items = gpsLocations.GroupBy(x => x.TopLevelName).Select(x =>
                new LocationModel(x.Key, x.ToList())).ToList().OrderBy(x => x.Name).ToList();

            return items;
        }

        public override IMvxCommand<LocationModel> SelectedCommand => new MvxCommand<LocationModel>(obj =>
        {
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                // A group with a single location skips the sub-list and goes straight to StartStop
                // with that location's ExternalId.
                if (obj.Locations.Count == 1)
                {
                    // Without a saved account, a localized ACCOUNT_REQUIRED alert is shown and no
                    // navigation happens.
                    if (await LocalStorage.GetSavedAccountAsync() == null)
                    {
                        DialogService.Alert(ExceptionCode.ACCOUNT_REQUIRED.ToString().Localize());
                        return;
                    }

                    await NavigateAsync<StartStopViewModel, string>(obj.Locations[0].ExternalId);
                }
                else
                {
                    // The group's own list of SimpleLocation is handed to the sub-list screen,
                    // which receives it in Prepare.
                    await NavigateAsync<SearchSubLocationsListViewModel, List<SimpleLocation>>(obj.Locations);
                }

            }, HandleExceptionAsync);
        });

        public IMvxCommand FilterCommand => new MvxCommand(async () =>
        {
            DialogService.ShowFilterDialog(new DialogFilter()
            {
                Action = async () =>
                {
                    // Running Initialize again re-reads the filter settings in GetDataAsync and
                    // replaces both Locations and the full list with the unfiltered result.
                    await Initialize();
                }
            });
        });

        /// <summary>
        /// Replaces the base menu, so the base close item does not appear here.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            if (_appSettings.HasCampingHarborFilter)
            {
                return new List<MenuItem>()
                {
                    new MenuItem()
                    {
                        Command = FilterCommand, TranslationKey = "Filter", Icon = MenuItemIcon.Filter,
                        AndroidPosition = AndroidPosition.Default, IOSPosition = IOSPosition.Right
                    }
                };
            }

            // Returns null when the filter feature is off.
            return default;
        }
    }
}
