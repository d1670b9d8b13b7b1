/*
 * Keeps a searchable list of locations for the screens that derive from it. Initialize loads data
 * through the subclass's GetDataAsync and stores the result twice: once as the full set and once
 * as the displayed Locations. Each assignment to SearchTerm filters the full set into Locations.
 * Subclasses supply the data and the selection command, and this class supplies the back menu item
 * and the title.
 */
using Selnoren.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Core.Models;
using MvvmCross;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Extensions;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Models.Dialog;
using MvvmCross.Commands;

namespace Selnoren.Core.ViewModels.Main.Location.OldFlow.List
{
    public abstract class BaseSearchLocationsListViewModel : BaseViewModel
    {
        private IEnumerable<LocationModel> _allLocations;
        protected readonly ILocationService _locationService;

        /// <summary>
        /// Both services are resolved from the MvvmCross IoC container when the object is built, so
        /// _locationService is ready before Initialize calls GetDataAsync.
        /// </summary>
        protected BaseSearchLocationsListViewModel()
        {
            _appSettings = Mvx.IoCProvider.Resolve<IAppSettings>();
            _locationService = Mvx.IoCProvider.Resolve<ILocationService>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // The load runs inside a notify task, and any failure in GetDataAsync goes to
            // HandleExceptionAsync.
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                var locations = await GetDataAsync();

                Locations = locations;
                // The unfiltered result is kept apart so that each search filters the full list
                // rather than the result of the previous search.
                _allLocations = locations;

            }, HandleExceptionAsync);
        }

        public abstract Task<List<LocationModel>> GetDataAsync();
        public abstract IMvxCommand<LocationModel> SelectedCommand { get; }

        public string SearchLabel => "Search".Localize();

        private string _searchTerm;

        public string SearchTerm
        {
            get => _searchTerm;
            // Filtering runs on every assignment, before the change notification for SearchTerm
            // itself is raised.
            set
            {
                _searchTerm = value;
                Search(_searchTerm);
                RaisePropertyChanged(() => SearchTerm);
            }
        }

        private IEnumerable<LocationModel> _locations;

        public IEnumerable<LocationModel> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                RaisePropertyChanged(() => Locations);
            }
        }

        private void Search(string searchTerm)
        {
            // A null or empty term restores the full list.
            if (string.IsNullOrEmpty(searchTerm))
            {
                Locations = _allLocations;
                return;
            }

            // The match is a case-insensitive substring test on Name, with both sides lowered; the
            // term "har" matches "North Harbor". If data has not loaded yet, _allLocations is null
            // and Locations becomes null.
            Locations = _allLocations?
                .Where(item =>
                    item.Name.ToLower().Contains(searchTerm.ToLower()))
                .ToList();
        }

        /// <summary>
        /// Shows one close item on the left on iOS, bound to CloseCommand.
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
            return "SearchByList".Localize();
        }
    }
}
