// Stand-in for the Android device (the host's part): the console program. It boots the app as the launcher activity
// does (HostSetup), shows the first screen and hands the keyboard to the REPL until "quit" or the end of the input.
// Settings come from the environment: SELNOREN_BASE_URL, SELNOREN_STATUS_URL, SELNOREN_DATA_DIR.
using System;
using System.Threading.Tasks;
using MvvmCross;
using Selnoren.Apps.Domain;

namespace Selnoren.Host
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var presenter = HostSetup.Initialize();
            var settings = Mvx.IoCProvider.Resolve<IApiSettings>();
            HostDevice.WriteLine($"[host] Selnoren on a console stand-in for the Android device; API {settings.BaseUrl}, status {settings.StatusUrl}");
            HostDevice.WriteLine($"[host] {Repl.Help}");

            try
            {
                await HostSetup.StartAsync();
            }
            catch (TimeoutException exception)
            {
                HostDevice.WriteLine($"[host] {exception.Message}");
            }
            await new Repl(presenter).RunAsync();

            HostSetup.Shutdown();
            return 0;
        }
    }
}
