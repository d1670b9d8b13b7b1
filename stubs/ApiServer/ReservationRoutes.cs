// Stand-in for the backend (the server that commands the charge points): reservations of time
// slots and of days (stays), their cancelling, and the days and slots that are taken.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class ReservationRoutes
    {
        /// <summary>Stays can be booked this many days ahead.</summary>
        public const int DaysAhead = 365;

        /// <summary>
        /// The app books days as DayRental stays (its ReservationService.ReserveDaysAsync), whichever service it reserves
        /// them for: the free days and the quote of a stay are those of the location's DayRental places.
        /// </summary>
        public const string StayType = "DayRental";

        private static string Str(JsonNode node) => ApiState.Str(node);

        private static JsonObject Slot(long start, long end) => new JsonObject { ["reservationStart"] = start, ["reservationEnd"] = end };

        public static void Map(WebApplication app, ApiState s)
        {
            // The slots of that day during which every place of the service is taken.
            app.MapGet("/api-rest/location/{locationId}/timeslots", (string locationId, string serviceType, long date) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var capacity = Capacity(s, location, serviceType);
                    var slots = SlotReservations(s, locationId, serviceType).Where(r => r.Start < date + 86400 && r.End > date).ToList();
                    var full = slots.Where(r => slots.Count(o => o.Start < r.End && o.End > r.Start) >= capacity);
                    return Reply.Data(new JsonArray(full.Select(r => (JsonNode)Slot(r.Start, r.End)).ToArray()));
                }
            });

            app.MapPost("/api-rest/location/{locationId}/reserve", async (HttpContext context, string locationId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var serviceType = Str(body["serviceType"]);
                    if (!TryTime(body["startReservation"], out var start))
                        return Reply.Error(Reply.BadRequest, "No start time");
                    var length = ApiState.Objects(location["serviceTypes"]).FirstOrDefault(t => Str(t["serviceType"]) == serviceType)?["reservationTimeSlotLength"]?.GetValue<int>();
                    if (length == null)
                        return Reply.Error(Reply.BadRequest, "This service has no time slots");
                    var end = start + length.Value;
                    if (SlotReservations(s, locationId, serviceType).Count(r => r.Start < end && r.End > start) >= Capacity(s, location, serviceType))
                        return Reply.Error(Reply.NotAvailable, "This time slot is taken");
                    var reservation = new ReservationRec
                    {
                        ReservationId = s.NextNumber(), User = user, LocationId = locationId, ServiceType = serviceType, Start = start, End = end,
                        Request = body, CostCents = s.Costs(location, serviceType, length.Value / 3600.0, 0, 0, true)["costsCents"].GetValue<int>()
                    };
                    s.Reservations.Add(reservation);
                    return Reply.Data(new JsonObject
                    {
                        ["start"] = start, ["end"] = end, ["location"] = Str(location["name"]), ["serviceType"] = serviceType
                    });
                });
            });

            app.MapGet("/api-rest/subscription/{subscriptionId}/reservations", (HttpContext context, string subscriptionId) => AccountRoutes.WithUser(s, context, user =>
            {
                if (subscriptionId != user.SubscriptionId)
                    return Reply.Error(Reply.NotAllowed, "This is not your subscription");
                var language = context.Request.Headers["language"].ToString();
                return Reply.Data(new JsonArray(s.Reservations.Where(r => r.User == user).OrderByDescending(r => r.Start)
                    .Select(r => (JsonNode)Render.Reservation(s, r, language)).ToArray()));
            }));

            app.MapPut("/api-rest/reservation/{reservationId}/cancel", (HttpContext context, long reservationId) => AccountRoutes.WithUser(s, context, user =>
            {
                var reservation = s.Reservations.FirstOrDefault(r => r.ReservationId == reservationId && r.User == user);
                if (reservation == null)
                    return Reply.Error(Reply.NotFound, "Unknown reservation");
                if (reservation.Cancelled)
                    return Reply.Error(Reply.NotAvailable, "The reservation was already cancelled");
                reservation.State = Names.ReservationCancelled;
                return Reply.Data(Render.Reservation(s, reservation, context.Request.Headers["language"].ToString()));
            }));

            // Arrival days: from today (start 0 = lower bound), up to DaysAhead (end 0 = upper bound),
            // without the runs of nights on which every place is taken.
            app.MapGet("/api-rest/location/{locationId}/startdays", (string locationId, string serviceType) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var today = DateTime.Today;
                    var slots = new List<JsonNode> { Slot(0, ApiState.Unix(today)), Slot(ApiState.Unix(today.AddDays(DaysAhead)), 0) };
                    DateTime? runStart = null;
                    for (var night = today; night <= today.AddDays(DaysAhead); night = night.AddDays(1))
                    {
                        var full = s.NightFull(location, StayType, night);
                        if (full && runStart == null)
                            runStart = night;
                        if (!full && runStart != null)
                        {
                            slots.Add(Slot(ApiState.Unix(runStart.Value), ApiState.Unix(night)));
                            runStart = null;
                        }
                    }
                    return Reply.Data(new JsonArray(slots.ToArray()));
                }
            });

            // The latest departure day for an arrival at startTs: the first taken night on the place
            // that stays free longest (start 0 when one place is free from then on).
            app.MapGet("/api-rest/location/{locationId}/enddays", (string locationId, string serviceType, long startTs) =>
            {
                lock (s.Gate)
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var arrival = ApiState.LocalDay(startTs);
                    long latest = -1;
                    foreach (var connector in s.ConnectorsIn(location, StayType))
                    {
                        var next = s.DayReservationsOn(connector).Where(r => r.End > ApiState.Unix(arrival.AddDays(1)))
                            .Select(r => ApiState.LocalDay(r.Start)).DefaultIfEmpty(DateTime.MaxValue).Min();
                        var bound = next == DateTime.MaxValue ? 0 : next <= arrival ? -1 : ApiState.Unix(next);
                        latest = bound == 0 || latest == 0 ? 0 : Math.Max(latest, bound);
                    }
                    return Reply.Data(new JsonArray(Slot(latest < 0 ? ApiState.Unix(arrival) : latest, 0)));
                }
            });

            // A stay: put on the first place of the service that is free for the whole stay.
            app.MapPost("/api-rest/location/{locationId}/reservedays", async (HttpContext context, string locationId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var serviceType = Str(body["serviceType"]);
                    var start = (long)ApiState.Number(body["startTs"]);
                    var end = (long)ApiState.Number(body["endTs"]);
                    if (start <= 0 || end <= start)
                        return Reply.Error(Reply.BadRequest, "The stay has no valid start and end");
                    var connector = s.ConnectorsIn(location, serviceType).FirstOrDefault(c => Str(c["state"]) != Names.ConnectorFaulted && s.FreeFor(c, start, end));
                    if (connector == null)
                        return Reply.Error(Reply.NotAvailable, "There is no place free for this stay");
                    var nights = s.Units(serviceType, start, end);
                    var costs = s.Costs(location, serviceType, nights, ApiState.Number(body["objectLength"]), (int)ApiState.Number(body["nrOfPersons"]), true);
                    var reservation = new ReservationRec
                    {
                        ReservationId = s.NextNumber(), User = user, LocationId = locationId, ServiceType = serviceType, ConnectorId = Str(connector["externalId"]),
                        Start = start, End = end, Days = true, Request = body, CostCents = costs["costsCents"].GetValue<int>()
                    };
                    s.Reservations.Add(reservation);
                    return Reply.Data(Render.Reservation(s, reservation, context.Request.Headers["language"].ToString()));
                });
            });
        }

        /// <summary>The places of the service that are not out of order.</summary>
        private static int Capacity(ApiState s, JsonObject location, string serviceType) =>
            Math.Max(1, s.ConnectorsIn(location, serviceType).Count(c => Str(c["state"]) != Names.ConnectorFaulted));

        private static IEnumerable<ReservationRec> SlotReservations(ApiState s, string locationId, string serviceType) =>
            s.Reservations.Where(r => !r.Days && !r.Cancelled && r.LocationId == locationId && r.ServiceType == serviceType);

        /// <summary>A time as Unix seconds, or as a date-time text (without offset: this machine's time zone).</summary>
        private static bool TryTime(JsonNode node, out long unix)
        {
            unix = 0;
            if (node == null)
                return false;
            if (node.GetValueKind() == System.Text.Json.JsonValueKind.Number)
            {
                unix = node.GetValue<long>();
                return true;
            }
            if (!DateTimeOffset.TryParse(Str(node), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time))
                return false;
            unix = time.ToUnixTimeSeconds();
            return true;
        }
    }
}
