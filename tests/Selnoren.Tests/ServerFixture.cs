using System;
using System.Threading.Tasks;
using ApiServer;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>
    /// The stand-in backend (stubs/ApiServer) started in-process on 127.0.0.1 with a free port.
    /// Use it as an xunit class fixture (IClassFixture&lt;ServerFixture&gt;) or start one with StartAsync.
    /// </summary>
    public class ServerFixture : IAsyncLifetime, IAsyncDisposable
    {
        public WebApplication App { get; private set; }

        /// <summary>The server's base address with a trailing slash, like the app's BaseUrl: http://127.0.0.1:port/</summary>
        public string BaseUrl { get; private set; }

        /// <summary>The status (maintenance) URL: BaseUrl + "status".</summary>
        public string StatusUrl => BaseUrl + "status";

        /// <summary>What the server holds now.</summary>
        public ApiState State => App.State();

        public static async Task<ServerFixture> StartAsync()
        {
            var fixture = new ServerFixture();
            await fixture.InitializeAsync();
            return fixture;
        }

        /// <summary>The code the server "sent" by SMS to this mobile number, or null.</summary>
        public string SmsCode(string mobile) => State.GetSmsCode(mobile);

        /// <summary>Switches the maintenance notice of the status URL.</summary>
        public void SetMaintenance(bool show) => State.SetMaintenance(show);

        public async Task InitializeAsync()
        {
            App = await ApiServerHost.StartAsync(maintenance: false);
            BaseUrl = App.BaseUrl() + "/";
        }

        public async Task DisposeAsync()
        {
            if (App != null)
            {
                await App.StopAsync();
                await App.DisposeAsync();
                App = null;
            }
        }

        async ValueTask IAsyncDisposable.DisposeAsync() => await DisposeAsync();
    }
}
