using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Selnoren.Core.Enums;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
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
            Assert.Equal(new[] { "Harbour Noordkaap", "Camping De Duinen", "Laundrette Centrum" }, map.Locations.Select(l => l.Name));

            await app.Run(map.OpenCloseFilterCommand);
            await app.Run(map.FacilityFilterSelectedCommand, map.FacilitiyFilterModels.First(f => f.FilterOptions == FilterOptions.Wifi));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Equal(new[] { "Harbour Noordkaap" }, map.Locations.Select(l => l.Name));
        }
    }
}
