/*
 * Offers two ways to find a location: a map search and a list search. It exposes localized titles
 * and subtitles for both, plus commands that navigate and then log the chosen option to analytics.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.List;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using MenuItem = Selnoren.Core.Models.UI.Menu.MenuItem;
namespace Selnoren.Core.ViewModels.Main.Location.OldFlow
{
    public class SearchLocationViewModel : BaseViewModel
    {

        #region Commands

        public string SearchListTitle => "List".Localize();
        public string SearchMapTitle => "Map".Localize();

        public string SearchListSubTitle => "SearchByList".Localize();
        public string SearchMapSubTitle => "SearchByMap".Localize();

        /// <summary>
        /// The analytics event is logged after the navigation await completes, so it does not run
        /// if navigation throws.
        /// </summary>
        public IMvxCommand GoMapCommand
        {
            get => new MvxCommand(async () =>
            {
                await this.NavigateAsync<SearchMapViewModel>();
                AnalyticsService.LogEvent("Option", "Click", "Map");
            });
        }

        public IMvxCommand GoListCommand
        {
            get => new MvxCommand(async () =>
            {
                await this.NavigateAsync<SearchLocationsListViewModel>();
                AnalyticsService.LogEvent("Option", "Click", "List");
            });
        }

        #endregion

        #region  overrides

        /// <summary>
        /// Only a back-style close item, on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems() =>
            new List<MenuItem>()
            {
                new MenuItem{ Command = CloseCommand, TranslationKey = "Close", Icon = MenuItemIcon.Back, IOSPosition = IOSPosition.Left, AccessibilityIdentifier = "Nav_Btn_Back" }
            };

        public override string GetTitle() => "TabLocations".Localize();

        #endregion
    }
}
