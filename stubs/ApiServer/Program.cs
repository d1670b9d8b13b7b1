// Stand-in for the backend (the server that commands the charge points): a plain stand-in.
// This file starts it, from the command line (Program.Main) or inside a test (ApiServerHost).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project stubs/ApiServer -- [--urls http://127.0.0.1:5080] [--maintenance true] [--data file.json]
        /// Environment: APISERVER_MAINTENANCE=true, APISERVER_DATA=file.json.
        /// </summary>
        public static async Task Main(string[] args)
        {
            var app = ApiServerHost.Build(args, null, null, null);
            await app.StartAsync();
            Console.WriteLine("[api] listening on " + string.Join(", ", app.Urls) + " (status: /status, maintenance switch: POST /stand-in/maintenance?show=true|false)");
            await app.WaitForShutdownAsync();
        }
    }

    /// <summary>
    /// Starts the stand-in server, for example inside a test on port 0.
    /// </summary>
    public static class ApiServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>
        /// Starts the server on the given 127.0.0.1 address; with port 0 a free port is picked.
        /// dataFile null means the data.json built into the assembly. Read the bound address with BaseUrl().
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0", string dataFile = null, bool? maintenance = null)
        {
            var app = Build(Array.Empty<string>(), url, dataFile, maintenance);
            await app.StartAsync();
            return app;
        }

        /// <summary>The bound address without a trailing slash, e.g. http://127.0.0.1:41234.</summary>
        public static string BaseUrl(this WebApplication app) => app.Urls.First().TrimEnd('/');

        /// <summary>The server's state, e.g. to read the SMS code it "sent".</summary>
        public static ApiState State(this WebApplication app) => app.Services.GetRequiredService<ApiState>();

        public static WebApplication Build(string[] args, string url, string dataFile, bool? maintenance)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(ApiServerHost).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole().SetMinimumLevel(LogLevel.Warning);

            url ??= builder.Configuration["urls"] ?? DefaultUrl;
            foreach (var one in url.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                if (new Uri(one).Host != "127.0.0.1")
                    throw new ArgumentException("The stand-in binds to 127.0.0.1 only, not " + one);
            }
            builder.WebHost.UseUrls(url);

            dataFile ??= builder.Configuration["data"] ?? Environment.GetEnvironmentVariable("APISERVER_DATA");
            var json = dataFile != null ? File.ReadAllText(dataFile) : ReadBuiltInData();
            var show = maintenance ?? IsTrue(builder.Configuration["maintenance"] ?? Environment.GetEnvironmentVariable("APISERVER_MAINTENANCE"));
            builder.Services.AddSingleton(new ApiState(json, show));

            var app = builder.Build();
            var state = app.Services.GetRequiredService<ApiState>();
            PlatformRoutes.Map(app, state);
            LoginRoutes.Map(app, state);
            AccountRoutes.Map(app, state);
            ConnectorRoutes.Map(app, state);
            LocationRoutes.Map(app, state);
            ReservationRoutes.Map(app, state);
            MessagingRoutes.Map(app, state);
            return app;
        }

        private static bool IsTrue(string value) => value != null && (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));

        private static string ReadBuiltInData()
        {
            using var stream = typeof(ApiServerHost).Assembly.GetManifestResourceStream("ApiServer.data.json");
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
