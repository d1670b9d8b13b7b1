/*
 * Drives the map-based location search. Map items load only after a MapInitMessageModel arrives;
 * the subscription is made in ViewCreated and removed in ViewDestroy. After loading, the code
 * publishes messages that tell the map to create its annotations and then center them. SearchTerm
 * filters the loaded items into SearchItems and shows or hides the result list. Picking a result
 * zooms the map to it, while picking a location on the map opens StartStop once a saved account
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.StartStop;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.Map
{
    public class SearchMapViewModel : BaseMapViewModel
    {
        /// <summary>
        /// Holds the subscription so ViewDestroy can remove exactly this one.
        /// </summary>
        private MvxSubscriptionToken _mvxSubscriptionToken;

        public string PlaceHolderSearch => "Search".Localize();

        private bool _isSearchResultVisible;

        public bool IsSearchResultVisible
        {
            get => _isSearchResultVisible;
            set
            {
                _isSearchResultVisible = value;
                RaisePropertyChanged(() => IsSearchResultVisible);
            }
        }

        private string _searchTerm;

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                Search(_searchTerm);
                RaisePropertyChanged(() => SearchTerm);
            }
        }

        private List<LocationModel> _searchItems;

        public List<LocationModel> SearchItems
        {
            get => _searchItems;
            set
            {
                _searchItems = value;
                RaisePropertyChanged(() => SearchItems);
            }
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            // Loading waits for the map's init message instead of starting in Initialize.
            _mvxSubscriptionToken = _messenger.Subscribe<MapInitMessageModel>(async obj => { SetMapContent(); });
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The unsubscribe happens before base.ViewDestroy, so no init message is handled
            // during teardown.
            _messenger.Unsubscribe<MapInitMessageModel>(_mvxSubscriptionToken);
            base.ViewDestroy(viewFinishing);
        }

        private void SetMapContent()
        {
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                // MapItems is assigned before either message is published, so both messages go out
                // only after the loaded items are in place; InitializeAnnotations is always sent
                // before CenterAnnotations.
                MapItems = await GetMapItemsAsync();
                _messenger.Publish(new MapDelegateMessageModel(this) {Type = MapDelegateType.InitializeAnnotations});
                _messenger.Publish(new MapDelegateMessageModel(this) {Type = MapDelegateType.CenterAnnotations});
            }, HandleExceptionAsync);
        }

        private void Search(string searchTerm)
        {
            // A null or empty term puts every map item in SearchItems and hides the result list.
            if (string.IsNullOrEmpty(searchTerm))
            {
                SearchItems = MapItems;
                IsSearchResultVisible = false;
                return;
            }

            IsSearchResultVisible = true;

            // The match is case-insensitive on Name or TopLevelName, so the term "camp" matches an
            // item named "Pier 3" whose TopLevelName is "Campsite North".
            SearchItems = MapItems.Where(item =>
                    item.Name.ToLower().Contains(searchTerm.ToLower()) ||
                    item.TopLevelName.ToLower().Contains(searchTerm.ToLower()))
                .ToList();
        }

        public IMvxCommand ListItemSelectedCommand => new MvxCommand<LocationModel>(obj =>
        {
            // The result list is hidden first, then a zoom message is published with the chosen
            // item's latitude and longitude.
            IsSearchResultVisible = false;

            _messenger.Publish(new MapDelegateMessageModel(this)
            {
                Latitude = obj.Location.Latitude,
                Longitude = obj.Location.Longitude,
                Type = MapDelegateType.ZoomInToLocationWithGps
            });
        });

        public override IMvxCommand LocationSelectedCommand => new MvxCommand<LocationModel>(async obj =>
        {
            // Without a saved account, a localized ACCOUNT_REQUIRED alert is shown and navigation
            // stops.
            if (await LocalStorage.GetSavedAccountAsync() == null)
            {
                DialogService.Alert(ExceptionCode.ACCOUNT_REQUIRED.ToString().Localize());
                return;
            }

            await NavigateAsync<StartStopViewModel, string>(obj.SimpleLocation.ExternalId);
        });

        /// <summary>
        /// Shows one back item on the left on iOS, bound to CloseCommand.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>()
            {
                new MenuItem()
                {
                    Command = CloseCommand, TranslationKey = "Close", Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left, AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        public override string GetTitle()
        {
            return "SearchByMap".Localize();
        }
    }
}
