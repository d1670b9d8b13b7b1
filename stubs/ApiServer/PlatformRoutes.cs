// Stand-in for the backend (the server that commands the charge points): platform, texts, and the
// status URL with its maintenance switch.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class PlatformRoutes
    {
        public static void Map(WebApplication app, ApiState s)
        {
            // The status URL: no envelope.
            app.MapGet("/status", () =>
            {
                lock (s.Gate)
                    return Reply.Json(new JsonObject { ["show"] = s.MaintenanceShow, ["title"] = s.MaintenanceTitle, ["message"] = s.MaintenanceMessage });
            });

            // Switches the maintenance notice on or off while the server runs.
            app.MapPost("/stand-in/maintenance", (bool show) =>
            {
                s.SetMaintenance(show);
                Console.WriteLine("[api] maintenance " + (show ? "on" : "off"));
                return Reply.Json(new JsonObject { ["show"] = show });
            });

            app.MapGet("/api-rest/platform/texts", (HttpContext context) =>
            {
                var language = context.Request.Headers["language"].ToString();
                lock (s.Gate)
                {
                    var identifiers = s.Texts["en"].AsObject().Select(x => x.Key);
                    return Reply.Data(new JsonArray(identifiers.Select(id => (JsonNode)new JsonObject
                    {
                        ["identifier"] = id,
                        ["text"] = s.Text(language, id)
                    }).ToArray()));
                }
            });

            app.MapGet("/api-rest/platform/{platformName}", (string platformName) =>
            {
                lock (s.Gate)
                    return Reply.Data(new JsonArray(s.Platforms
                        .Where(p => string.Equals(ApiState.Str(p["name"]), platformName, StringComparison.OrdinalIgnoreCase))
                        .Select(p => p.DeepClone()).ToArray()));
            });
        }
    }
}
