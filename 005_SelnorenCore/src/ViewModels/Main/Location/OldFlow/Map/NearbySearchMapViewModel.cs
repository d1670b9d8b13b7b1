/*
 * Drives the older location map screen. When the map view reports it is ready, SetMapContent loads
 * locations, from the preload or from the service. It then steers the map by publishing
 * MapDelegateMessageModel commands for clearing, annotating, centering and zooming. A user with no
 * active session and no account location sees locations within 5 km and a search option. Otherwise
 * the map zooms to the session's or account's location and taps are blocked. The filter dialog
 * reruns SetMapContent, and the map-init subscription lives from ViewCreated to ViewDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Models.Dialog;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.StartStop;

using Xamarin.Essentials;
using MenuItem = Selnoren.Core.Models.UI.Menu.MenuItem;

namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.Map
{
    public class NearbySearchMapViewModel : BaseMapViewModel
    {

        /// <summary>
        /// Token for the MapInitMessageModel subscription opened in ViewCreated and released in
        /// ViewDestroy.
        /// </summary>
        private MvxSubscriptionToken _mvxSubscriptionToken;
        /// <summary>
        /// PreloadedLocations is kept as JSON under the "parameter" key, so a recreated view shows
        /// the same list instead of fetching again.
        /// </summary>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(PreloadedLocations);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Reads the same "parameter" key that SaveStateToBundle writes.
            PreloadedLocations = JsonConvert.DeserializeObject<List<LocationModel>>(state.Data["parameter"]);
        }

        private string _nearbyLocationsLabel;
        public string NearbyLocationsLabel
        {
            get => _nearbyLocationsLabel;
            set
            {
                _nearbyLocationsLabel = value;
                RaisePropertyChanged(() => NearbyLocationsLabel);
            }
        }

        private string _searchOtherLocationLabel;
        public string SearchOtherLocationLabel
        {
            get => _searchOtherLocationLabel;
            set
            {
                _searchOtherLocationLabel = value;
                RaisePropertyChanged(() => SearchOtherLocationLabel);
            }
        }

        private List<LocationModel> _nearbyLocations;
        public List<LocationModel> NearbyLocations
        {
            get => _nearbyLocations;
            set
            {
                _nearbyLocations = value;
                RaisePropertyChanged(() => NearbyLocations);
            }
        }

        private bool _isSearchOtherVisible;
        public bool IsSearchOtherVisible
        {
            get => _isSearchOtherVisible;
            set
            {
                _isSearchOtherVisible = value;
                RaisePropertyChanged(() => IsSearchOtherVisible);
            }
        }

        private bool _isNearbyLocationsVisible;

        public bool IsNearbyLocationsVisible
        {
            get => _isNearbyLocationsVisible;
            set
            {
                _isNearbyLocationsVisible = value;
                RaisePropertyChanged(() => IsNearbyLocationsVisible);
            }
        }

        /// <summary>
        /// Height for the nearby-locations table, set from the nearby count in SetMapContent.
        /// </summary>
        private float _hConstantTable;

        public float HConstantTable
        {
            get => _hConstantTable;
            set
            {
                _hConstantTable = value;
                RaisePropertyChanged(() => HConstantTable);
            }
        }
        public void SetMapContent()
        {
            // The whole load runs as one notify task, and an exception not caught inside goes to
            // HandleExceptionAsync.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var savedAccount = await LocalStorage.GetSavedAccountAsync();

                var locationExternal = savedAccount?.LocationExternalId;

                // Clears existing markers first, so repeated calls from the filter dialog or later
                // map-init messages do not stack markers.
                _messenger.Publish(new MapDelegateMessageModel(this)
                {
                    Type = MapDelegateType.RemoveAllMarkers
                });

                if (PreloadedLocations == null)
                {
                    MapItems = await GetMapItemsAsync();
                }
                else
                {
                    MapItems = PreloadedLocations;
                }


                // Active subscription transactions are fetched only for a saved account; without
                // one the list is empty and browsing mode follows if there is also no account
                // location.
                var sessions = savedAccount != null ? await AccountService.GetSubscriptionTransactionsAsync(active: true) : new List<Transaction>();

                _messenger.Publish(new MapDelegateMessageModel(this)
                {
                    Type = MapDelegateType.InitializeAnnotations
                });

                // Browsing mode applies only when there is no active session and the account has
                // no location id, or there is no account at all.
                if (!sessions.Any() && string.IsNullOrEmpty(locationExternal))
                {
                    AllowClick = true;
                    try
                    {
                        // A null last-known location leaves the nearby list empty, which hides the
                        // list and sets the table height to 0.
                        var lastLocation = await Geolocation.GetLastKnownLocationAsync();

                        var returnList = new List<LocationModel>();

                        if (lastLocation != null)
                        {
                            foreach (var item in MapItems)
                            {
                                if (item.Location != null)
                                {
                                    var dist = Xamarin.Essentials.Location.CalculateDistance(lastLocation, item.Location, DistanceUnits.Kilometers);

                                    // Only locations within 5 km count. A location 4.2 km away is
                                    // added and one 6 km away is not. Items without coordinates
                                    // are skipped.
                                    if (dist <= 5)
                                    {
                                        returnList.Add(item);
                                    }
                                }
                            }
                        }

                        NearbyLocations = returnList;

                        IsSearchOtherVisible = true;

                        IsNearbyLocationsVisible =
                            NearbyLocations.Any();

                        // The table height follows the nearby count: 0 items give 0, 1 item gives
                        // 75, and 3 items fall to the default of 120.
                        switch (NearbyLocations.Count)
                        {
                            case 0:
                                HConstantTable = 0;
                                break;
                            case 1:
                                HConstantTable = 75;
                                break;
                            default: //2>
                                HConstantTable = 120;
                                break;
                        }

                        // The second location lookup acts as a permission check. If it throws, the
                        // map centers on the annotations instead of the user.
                        try
                        {
                            // user permission check
                            await Geolocation.GetLastKnownLocationAsync();
                            _messenger.Publish(new MapDelegateMessageModel(this)
                            {
                                Type = MapDelegateType.CenterUserLocation
                            });
                        }
                        catch (Exception)
                        {
                            _messenger.Publish(new MapDelegateMessageModel(this)
                            {
                                Type = MapDelegateType.CenterAnnotations
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        IsSearchOtherVisible = true;
                        _messenger.Publish(new MapDelegateMessageModel(this)
                        {
                            Type = MapDelegateType.CenterAnnotations
                        });
                    }
                }
                else
                {
                    // check session
                    if (sessions.Any())
                    {
                        AllowClick = false;

                        var targetLocation =
                            MapItems.FirstOrDefault(x => x.SimpleLocation.ExternalId == sessions.FirstOrDefault()?.LocationId);

                        if (targetLocation != null)
                        {
                            if (targetLocation.Location != null)
                            {
                                _messenger.Publish(new MapDelegateMessageModel(this)
                                {
                                    Type = MapDelegateType.ZoomInToLocationWithGps,
                                    Latitude = targetLocation.Location.Latitude,
                                    Longitude = targetLocation.Location.Longitude
                                });
                            }
                            else
                            {
                                _messenger.Publish(new MapDelegateMessageModel(this)
                                {
                                    Type = MapDelegateType.CenterUserLocation
                                });
                            }
                        }
                        else
                        {
                            _messenger.Publish(new MapDelegateMessageModel(this)
                            {
                                Type = MapDelegateType.CenterUserLocation
                            });
                        }

                    }
                    else
                    {
                        // Here the account has a location id but no session. The same zoom applies
                        // to that location, with the markers as the fallback instead of the user.
                        AllowClick = false;
                        var targetLocation = MapItems.FirstOrDefault(x => x.ExternalId == locationExternal);

                        if (targetLocation != null)
                        {
                            if (targetLocation.Location != null)
                            {
                                _messenger.Publish(new MapDelegateMessageModel(this)
                                {
                                    Type = MapDelegateType.ZoomInToLocationWithGps,
                                    Latitude = targetLocation.Location.Latitude,
                                    Longitude = targetLocation.Location.Longitude
                                });
                            }
                            else
                            {

                                _messenger.Publish(new MapDelegateMessageModel(this)
                                {
                                    Type = MapDelegateType.CenterAnnotations
                                });
                            }
                        }
                        else
                        {
                            _messenger.Publish(new MapDelegateMessageModel(this)
                            {
                                Type = MapDelegateType.CenterAnnotations
                            });
                        }
                    }
                }
            }, HandleExceptionAsync);
        }

        /// <summary>
        /// Each read of these command properties builds a new command object.
        /// </summary>
        public IMvxCommand GoSearchLocationCommand
        {
            get => new MvxCommand(async () =>
            {
                await this.NavigateAsync<SearchLocationViewModel>();
            });
        }

        /// <summary>
        /// Unlike LocationSelectedCommand, this does not check AllowClick; it only requires a saved
        /// account before opening StartStop with the location's external id.
        /// </summary>
        public IMvxCommand<LocationModel> NearbyLocationsCommand
        {
            get => new MvxCommand<LocationModel>(async s =>
          {
              var savedAccount = await LocalStorage.GetSavedAccountAsync();

              if (savedAccount == null)
              {
                  DialogService.Alert(ExceptionCode.NISM1.ToString().Localize());
                  return;
              }
              await this.NavigateAsync<StartStopViewModel, string>(s.SimpleLocation.ExternalId);
          });
        }

        public override IMvxCommand LocationSelectedCommand
        {
            // Exposed as IMvxCommand but built as MvxCommand<LocationModel>. Without a saved
            // account it shows the NISM1 alert. Otherwise it navigates only while AllowClick is
            // true.
            get => new MvxCommand<LocationModel>(async obj =>
            {
                var savedAccount = await LocalStorage.GetSavedAccountAsync();

                if (savedAccount == null)
                {
                    DialogService.Alert(ExceptionCode.NISM1.ToString().Localize());
                    return;
                }
                if (AllowClick)
                {
                    await this.NavigateAsync<StartStopViewModel, string>(obj.SimpleLocation.ExternalId);
                }
            });
        }

        #region filter functionality

        /// <summary>
        /// Confirming the filter dialog reruns SetMapContent. When PreloadedLocations is set, that
        /// list is reused, so the new filters change nothing on the map.
        /// </summary>
        public IMvxCommand FilterCommand =>
            new MvxCommand(async () =>
            {
                DialogService.ShowFilterDialog(new DialogFilter()
                {
                    Action = () =>
                    {
                        SetMapContent();
                    }
                });
            });

        #endregion

        public override string GetTitle() => "TabLocations".Localize();

        /// <summary>
        /// Map content loads only after the map view publishes MapInitMessageModel, so the map
        /// exists before marker commands arrive.
        /// </summary>
        public override void ViewCreated()
        {
            base.ViewCreated();

            _mvxSubscriptionToken = _messenger.Subscribe<MapInitMessageModel>(async (x) =>
            {
                SetMapContent();
            });
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            _messenger.Unsubscribe<MapInitMessageModel>(_mvxSubscriptionToken);
            base.ViewDestroy(viewFinishing);
        }

        #region  overrides

        public override void UpdateLabels()
        {
            base.UpdateLabels();

            NearbyLocationsLabel = "NearbyLocations".Localize();
            SearchOtherLocationLabel = "SearchOtherLocation".Localize();
        }

        /// <summary>
        /// The filter item appears only when the app has the camping/harbor filter. Otherwise this
        /// returns null, not an empty list.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {

            if (_appSettings.HasCampingHarborFilter)
            {
                return new List<MenuItem>()
                {
                    new MenuItem{Command = FilterCommand, TranslationKey = "Filter", Icon = MenuItemIcon.Filter, AndroidPosition = AndroidPosition.Default, IOSPosition = IOSPosition.Right },
                };
            }
            return null;
        }

        #endregion
    }
}
