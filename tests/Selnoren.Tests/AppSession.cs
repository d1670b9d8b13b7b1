using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Host;

namespace Selnoren.Tests
{
    /// <summary>
    /// The app started as stubs/Host starts it (Selnoren.Core.App and the host's setup), against the stand-in server
    /// in-process on 127.0.0.1, with a fresh data folder. What the device prints (dialogs, browser, mail) is kept in
    /// Output; dialog answers are given with Answer before the step that asks.
    /// </summary>
    public sealed class AppSession : IAsyncDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private TextWriter _console;

        public ServerFixture Server { get; private set; }

        public string DataDir { get; private set; }

        public ConsolePresenter Presenter => HostSetup.Presenter;

        public IMvxViewModel Top => Presenter.Top;

        public string Output => _output.ToString();

        public static async Task<AppSession> StartAsync(Action<ServerFixture> beforeBoot = null)
        {
            var session = new AppSession { Server = await ServerFixture.StartAsync() };
            session.DataDir = Directory.CreateTempSubdirectory("selnoren-test").FullName;
            Environment.SetEnvironmentVariable("SELNOREN_BASE_URL", session.Server.BaseUrl);
            Environment.SetEnvironmentVariable("SELNOREN_STATUS_URL", session.Server.StatusUrl);
            Environment.SetEnvironmentVariable("SELNOREN_DATA_DIR", session.DataDir);
            session._console = Console.Out;
            Console.SetOut(session._output);
            beforeBoot?.Invoke(session.Server);
            await session.RestartAsync();
            return session;
        }

        /// <summary>Starts the app again on the same data folder, as a new launch of the device would.</summary>
        public Task RestartAsync()
        {
            return HostSetup.BootAsync(TextReader.Null, _output, TimeSpan.FromSeconds(30));
        }

        /// <summary>The answers the next dialogs get, one line each (a button's number or text, a list row).</summary>
        public void Answer(params string[] lines)
        {
            HostDevice.Input = new StringReader(string.Join("\n", lines) + "\n");
        }

        public T TopAs<T>() where T : class => Top as T ?? throw new InvalidOperationException($"{Top?.GetType().Name} is on top, not {typeof(T).Name}");

        public Task<bool> Run(ICommand command, object parameter = null) => HostSetup.RunAsync(command, parameter, TimeSpan.FromSeconds(30));

        public Task Do(Action action) => HostSetup.InvokeAsync(action, TimeSpan.FromSeconds(30));

        /// <summary>Logs in on the log-in screen with the given account and returns the main screen.</summary>
        public async Task<MainViewModel> LogInAsync(string userName = "demo", string password = "demo1234", bool remember = false)
        {
            var login = TopAs<LoginViewModel>();
            await Do(() =>
            {
                login.UserName = userName;
                login.Password = password;
                login.RememberUser = remember;
            });
            await Run(login.LoginCommand);
            return Presenter.Main;
        }

        public async ValueTask DisposeAsync()
        {
            HostSetup.Shutdown();
            HostDevice.Input = TextReader.Null;
            Console.SetOut(_console);
            await Server.DisposeAsync();
            try
            {
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
