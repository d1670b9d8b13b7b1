using System.Threading.Tasks;
using Selnoren.Core.ViewModels;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>The start: Selnoren.Core.App through the host's setup, against the stand-in server.</summary>
    public class StartTests
    {
        [Fact]
        public async Task StartShowsLogInAndALogInOpensTheMainScreen()
        {
            await using var app = await AppSession.StartAsync();
            Assert.IsType<LoginViewModel>(app.Top);

            var main = await app.LogInAsync();

            Assert.NotNull(main);
            Assert.IsType<MainViewModel>(app.Presenter.Main);
            Assert.True(app.Presenter.Tabs.Count >= 4);
        }

        [Fact]
        public async Task StartShowsMaintenanceWhileTheServerIsInMaintenance()
        {
            await using var app = await AppSession.StartAsync(server => server.SetMaintenance(true));

            Assert.IsType<MaintenanceViewModel>(app.Top);
        }
    }
}
