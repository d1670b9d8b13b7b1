using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Selnoren.Core.Enums;
using Selnoren.Core.Messages;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.ViewModels.Main.Location.OldFlow;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.List;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.StartStop;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Jobs 8–16, 29, 30, 39: locations, the start/stop tab, sessions on connectors, bookings, question defaults.</summary>
    public class SessionJobsTests
    {
        private static async Task<T> TabAsync<T>(AppSession app) where T : class
        {
            var index = app.Presenter.Tabs.ToList().FindIndex(t => t is T);
            await app.Do(() => app.Presenter.SelectTab(index));
            return app.TopAs<T>();
        }

        private static Task Publish(AppSession app, MvxMessage message) => app.Do(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(message));

        private static readonly SearchInAreaParam Netherlands = new SearchInAreaParam(new SearchInAreaParam.LatLng(52.8, 5.0),
            new SearchInAreaParam.LatLng(53.5, 5.6), new SearchInAreaParam.LatLng(52.1, 4.4));

        [Fact]
        public async Task LocationsMapFiltersOpensADetailAndItsConnectors()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var map = await TabAsync<LocationMapViewModel>(app);
            await Publish(app, new MapInitMessageModel(this));
            await app.Run(map.SearchInAreaCommand, Netherlands);
            Assert.Equal(new[] { "CAMP-1", "HARBOR-1", "HARBOR-1-A", "HARBOR-1-B", "LAUNDRY-1" }, map.Locations.Select(l => l.ExternalId).OrderBy(x => x));

            await app.Run(map.GoLocationDetailCommand, map.Locations.Single(l => l.ExternalId == "HARBOR-1"));
            Assert.True(map.LocationDetailVisible);
            Assert.Equal("Harlingen, NL", map.CityCountry);
            foreach (var row in map.InformationSections.SelectMany(x => x.Items).OfType<LocationDetailContactInformationRowModel>())
                await app.Run(row.ClickCommand);
            Assert.Contains("[map] 53.175,5.412 Harbour Noordkaap", app.Output);
            Assert.Contains("[phone] +31 517 000 000", app.Output);
            Assert.Contains("[email] to=harbour@noordkaap.example", app.Output);
            Assert.Contains("[browser] noordkaap.example", app.Output);
            await app.Run(map.GoFullscreenPhotoCommand, map.PhotoModels[0]);
            await app.Run(map.OpenMapPhotoCommand);
            Assert.True(map.PhotoViewerVisible && map.MapPhotoViewerVisible);

            await app.Run(map.OpenCloseFilterCommand);
            await app.Run(map.FacilityFilterSelectedCommand, map.FacilitiyFilterModels.First(f => f.FilterOptions == FilterOptions.Wifi));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Equal(new[] { "HARBOR-1" }, map.Locations.Select(l => l.ExternalId));
            await app.Run(map.OpenCloseFilterCommand);
            await app.Run(map.FacilityFilterSelectedCommand, map.FacilitiyFilterModels.First(f => f.FilterOptions == FilterOptions.Laundry));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Empty(map.Locations);
            await app.Run(map.OpenCloseFilterCommand);
            await app.Run(map.ResetCommand, FilterTypeView.Facilities);
            await app.Run(map.TerrainFilterSelectedCommand, map.TerrainFilterModels.First(f => f.FilterOptions == FilterOptions.TerrainGrass));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Equal(new[] { "CAMP-1" }, map.Locations.Select(l => l.ExternalId));

            await app.Run(map.GoLocationDetailCommand, map.Locations.Single());
            await app.Run(map.ConnectorListCommand, map.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.Parking));
            Assert.Equal("C-P1", app.TopAs<ConnectorDetailViewModel>().Connector.ExternalId);
        }

        /// <summary>An app head with the older location search (the 003 IAppSettings with HasNewLocationFlow false).</summary>
        private class OldFlowSettings : AppConfiguration, IAppSettings
        {
            public OldFlowSettings(ILocalStorageService storage) : base(storage)
            {
            }

            bool IAppSettings.HasNewLocationFlow => false;
        }

        [Fact]
        public async Task OlderLocationSearchListsMapsAndOpensTheStartStopTab()
        {
            await using var app = await AppSession.StartAsync();
            await app.Do(() => Mvx.IoCProvider.RegisterSingleton<IAppSettings>(Mvx.IoCProvider.IoCConstruct<OldFlowSettings>()));
            await app.LogInAsync();
            var nearby = await TabAsync<NearbySearchMapViewModel>(app);
            await Publish(app, new MapInitMessageModel(this));
            Assert.Equal(5, nearby.MapItems.Count);

            await app.Run(nearby.GoSearchLocationCommand);
            await app.Run(app.TopAs<SearchLocationViewModel>().GoListCommand);
            var list = app.TopAs<SearchLocationsListViewModel>();
            Assert.Equal(new[] { "Camping De Duinen", "Harbour Noordkaap" }, list.Locations.Select(l => l.Name));
            await app.Run(list.SelectedCommand, list.Locations.Last());
            Console.Error.WriteLine(string.Join(",", list.Locations.Last().Locations.Select(x => x.ExternalId)) + app.Presenter.Stack.Count + app.Top);
            var sub = app.TopAs<SearchSubLocationsListViewModel>();
            Assert.Equal(new[] { "Harbour Noordkaap", "Jetty A", "Jetty B" }, sub.Locations.Select(l => l.Name));
            await app.Run(sub.SelectedCommand, sub.Locations.ElementAt(1));
            Assert.Equal("Jetty A", app.TopAs<StartStopViewModel>().SubTitle);

            app.Presenter.Back();
            app.Presenter.Back();
            await app.Run(app.TopAs<SearchLocationViewModel>().GoMapCommand);
            var search = app.TopAs<SearchMapViewModel>();
            await Publish(app, new MapInitMessageModel(this));
            await app.Do(() => search.SearchTerm = "camp");
            await app.Run(search.LocationSelectedCommand, search.SearchItems.Single());
            Assert.Equal("Camping De Duinen", app.TopAs<StartStopViewModel>().SubTitle);
        }
    }
}
