// Stand-in for the backend (the server that commands the charge points): locations, their details,
// split locations with services, the location search and the photos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class LocationRoutes
    {
        private static string Str(JsonNode node) => ApiState.Str(node);

        private static readonly string[] YesNoFilters =
            { "dogsAllowed", "facilitiesForDisabled", "illuminatedTerrain", "enclosedTerrain", "nearbyRestaurants" };

        private static readonly string[] AvailabilityFilters =
            { "electricity", "tapwater", "gasAccess", "wifi", "wasteDisposal", "toilets", "showers", "laundry" };

        /// <summary>003's EFacilityAvailability in declared order: the app sends these filters as the members' numbers.</summary>
        private static readonly string[] FacilityAvailability = { "FREE", "NO", "PAID", "Available", "Limited" };

        public static void Map(WebApplication app, ApiState s)
        {
            // Photos point at this server's /api-rest/graphic/{id}, with the picture inline as thumbnail.
            app.MapGet("/api-rest/location/{locationId}/details", (HttpContext context, string locationId) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var details = location["details"]?.DeepClone().AsObject() ?? new JsonObject();
                    foreach (var picture in ApiState.Objects(details["thumbnails"]).Append(details["locationMap"] as JsonObject).Where(x => x != null))
                    {
                        var id = picture["fullSizeGraphicId"].GetValue<long>();
                        picture["url"] = context.Request.Scheme + "://" + context.Request.Host + "/api-rest/graphic/" + id;
                        picture["thumbnail"] = Convert.ToBase64String(s.Graphics[id]);
                    }
                    details["thumbnails"] ??= new JsonArray();
                    details["name"] = Str(location["name"]);
                    details["gps"] = location["gps"]?.DeepClone();
                    return Reply.Data(details);
                }
            });

            app.MapGet("/api-rest/locations/split/{locationId}", (string locationId) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var pricing = location["pricing"] ?? s.Parent(location)?["pricing"];
                    return Reply.Data(new JsonObject
                    {
                        ["name"] = Str(location["name"]),
                        ["externalId"] = Str(location["externalId"]),
                        ["locationTypeV2"] = Str(location["locationTypeV2"]),
                        ["pricing"] = pricing?.DeepClone() ?? new JsonArray(),
                        ["knownCommunicationIssues"] = location["knownCommunicationIssues"]?.GetValue<bool>() ?? false,
                        ["services"] = location["services"]?.DeepClone() ?? new JsonArray(),
                        ["serviceTypes"] = location["serviceTypes"]?.DeepClone() ?? new JsonArray(),
                        ["childLocations"] = new JsonArray(s.Locations.Where(l => Str(l["parent"]) == locationId)
                            .Select(l => (JsonNode)Render.SimpleLocation(s, l)).ToArray())
                    });
                }
            });

            app.MapPost("/api-rest/gpslocations/filtered", async (HttpContext context) =>
            {
                var filter = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var found = s.Locations.Where(l => Matches(s, l, filter))
                        .Skip(filter["start"]?.GetValue<int>() ?? 0).Take(filter["count"]?.GetValue<int>() ?? 1000);
                    return Reply.Data(new JsonArray(found.Select(l => (JsonNode)Render.SimpleLocation(s, l)).ToArray()));
                }
            });

            app.MapGet("/api-rest/getshortlocations/connector/{connectorId}", (string connectorId) =>
            {
                lock (s.Gate)
                {
                    var connector = s.Connector(connectorId);
                    if (connector == null)
                        return Reply.Error(Reply.NotFound, "Unknown connector");
                    return Reply.Data(new JsonArray(Render.SimpleLocation(s, s.LocationOf(connector))));
                }
            });

            app.MapGet("/api-rest/gpslocations", () => List(s, s.Locations.Where(l => l["gps"] != null)));

            app.MapGet("/api-rest/getshortlocations", () => List(s, s.Locations));

            app.MapGet("/api-rest/getshortlocations/{locationId}", (string locationId) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    return location == null ? Reply.Error(Reply.NotFound, "Unknown location") : List(s, s.Tree(location));
                }
            });

            app.MapGet("/api-rest/graphic/{graphicId}", (long graphicId) =>
                s.Graphics.TryGetValue(graphicId, out var png) ? Results.Bytes(png, "image/png") : Results.NotFound());
        }

        private static IResult List(ApiState s, IEnumerable<JsonObject> locations)
        {
            lock (s.Gate)
                return Reply.Data(new JsonArray(locations.Select(l => (JsonNode)Render.SimpleLocation(s, l)).ToArray()));
        }

        private static List<string> Strings(JsonNode node) =>
            node is JsonArray a ? a.Select(x => x is JsonObject o ? Str(o["value"]) : Str(x)).Where(x => x != null).ToList() : new List<string>();

        private static bool In(List<string> list, string value) => list.Count == 0 || list.Any(x => string.Equals(x, value, StringComparison.OrdinalIgnoreCase));

        /// <summary>True when the location passes every filter that is set.</summary>
        private static bool Matches(ApiState s, JsonObject location, JsonObject filter)
        {
            var details = location["details"] as JsonObject ?? new JsonObject();
            if (!In(Strings(filter["locationType"]), Str(location["locationTypeV2"])))
                return false;
            // A location is open (ACTIVE: the stand-in has no closed ones), has its occupancy status, and is BOOKED
            // while not every connector is free.
            var statuses = Strings(filter["statuses"]);
            var status = s.Status(location);
            if (!In(statuses, status) && !In(statuses, "ACTIVE") && !(In(statuses, "BOOKED") && status is Names.LocationLimited or Names.LocationOccupied))
                return false;
            if (!In(Strings(filter["types"]), Str(location["locationTypeV2"])))
                return false;
            foreach (var key in YesNoFilters)
                if (filter[key]?.GetValue<bool>() == true && details[key]?.GetValue<bool>() != true)
                    return false;
            if (filter["nearbyGroceryStores"]?.GetValue<bool>() == true && details["NearbyGroceryStores"]?.GetValue<bool>() != true)
                return false;
            foreach (var key in AvailabilityFilters)
                if (!In(Strings(filter[key]).Select(x => int.TryParse(x, out var i) && i >= 0 && i < FacilityAvailability.Length ? FacilityAvailability[i] : x).ToList(), Str(details[key]?["value"])))
                    return false;
            if (!In(Strings(filter["surface"]), Str(details["surface"]?["value"])))
                return false;
            if (filter["maxLength"] != null && ApiState.Number(details["maxLength"]) < ApiState.Number(filter["maxLength"]))
                return false;
            if (filter["maxPlaces"] != null && ApiState.Number(details["maxPlaces"]) < ApiState.Number(filter["maxPlaces"]))
                return false;
            if (filter["LenghtOfStay"] != null && details["MaxStayDuration"] != null && ApiState.Number(details["MaxStayDuration"]) < ApiState.Number(filter["LenghtOfStay"]))
                return false;
            if (filter["gps"] is JsonObject gps && filter["gpsRange"] != null && location["gps"] is JsonObject at)
            {
                var range = ApiState.Number(filter["gpsRange"]);
                if (Math.Abs(ApiState.Number(at["latitude"]) - ApiState.Number(gps["latitude"])) > range
                    || Math.Abs(ApiState.Number(at["longitude"]) - ApiState.Number(gps["longitude"])) > range)
                    return false;
            }
            return true;
        }
    }
}
