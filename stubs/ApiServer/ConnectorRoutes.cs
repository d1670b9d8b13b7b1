// Stand-in for the backend (the server that commands the charge points): connectors, sessions on
// them (start, stop, block, start a blocked one) and price quotes from the tariffs.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class ConnectorRoutes
    {
        private static string Str(JsonNode node) => ApiState.Str(node);

        public static void Map(WebApplication app, ApiState s)
        {
            app.MapGet("/api-rest/connector/{connectorId}", (HttpContext context, string connectorId) =>
            {
                lock (s.Gate)
                {
                    s.Sweep();
                    var connector = s.Connector(connectorId);
                    return connector == null
                        ? Reply.Error(Reply.NotFound, "Unknown connector")
                        : Reply.Data(Render.Connector(s, connector, s.UserOf(context)));
                }
            });

            app.MapPost("/api-rest/connector/{connectorId}/start", async (HttpContext context, string connectorId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var connector = s.Connector(connectorId);
                    if (connector == null)
                        return Reply.Error(Reply.NotFound, "Unknown connector");
                    var refused = Refusal(s, connector, user);
                    if (refused != null)
                        return refused;
                    var session = s.ActiveOn(connector);
                    if (session == null)
                    {
                        session = new SessionRec { SessionId = s.NextId("S-"), User = user, Connector = connector };
                        s.Sessions.Add(session);
                    }
                    Run(s, session, body);
                    return Reply.Data(new JsonObject { ["sessionId"] = session.SessionId });
                });
            });

            // Stops the user's session on the connector; a block is cancelled.
            app.MapPost("/api-rest/connector/{connectorId}/stop", async (HttpContext context, string connectorId) =>
            {
                await Reply.BodyAsync(context);
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var connector = s.Connector(connectorId);
                    var session = connector == null ? null : s.ActiveOn(connector);
                    if (session == null || session.User != user)
                        return Reply.Error(Reply.NotFound, "You have no session on this connector");
                    s.Finish(session, ApiState.Now, session.Blocked ? Names.SessionCancelled : Names.SessionCompleted);
                    return Reply.Data(new JsonObject { ["sessionId"] = session.SessionId });
                });
            });

            // Blocks (holds) a connector for its blockTimeSeconds.
            app.MapPut("/api-rest/connector/reserve", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var connector = s.Connector(Str(body["connectorId"]));
                    if (connector == null)
                        return Reply.Error(Reply.NotFound, "Unknown connector");
                    if (s.ActiveOn(connector) != null)
                        return Reply.Error(Reply.NotAvailable, "The connector is in use");
                    var refused = Refusal(s, connector, user);
                    if (refused != null)
                        return refused;
                    var session = new SessionRec
                    {
                        SessionId = s.NextId("S-"), User = user, Connector = connector, Blocked = true, State = Names.SessionBlocked,
                        Expiration = ApiState.Now + connector["blockTimeSeconds"].GetValue<int>(), Request = body
                    };
                    s.Sessions.Add(session);
                    return Reply.Data(new JsonObject { ["sessionId"] = session.SessionId });
                });
            });

            app.MapPost("/api-rest/session/{sessionId}/startblocked", async (HttpContext context, string sessionId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var session = s.Sessions.FirstOrDefault(x => x.SessionId == sessionId && x.User == user);
                    if (session == null)
                        return Reply.Error(Reply.NotFound, "Unknown session");
                    if (!session.Active || !session.Blocked)
                        return Reply.Error(Reply.NotAvailable, "This session is not blocked (any more)");
                    Run(s, session, body);
                    return Reply.Data(new JsonObject { ["sessionId"] = session.SessionId });
                });
            });

            // Price quote: startSessionType, numberOfUnits or startTs/endTs, objectLength, nrOfPersons. A RESERVATION
            // quotes a stay (ReservationRoutes.StayType).
            app.MapPost("/api-rest/connector/{connectorId}/costs", async (HttpContext context, string connectorId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var connector = s.Connector(connectorId);
                    if (connector == null)
                        return Reply.Error(Reply.NotFound, "Unknown connector");
                    var reservation = Str(body["startSessionType"]) == "RESERVATION";
                    var serviceType = reservation ? ReservationRoutes.StayType : Str(connector["serviceType"]);
                    var start = (long)ApiState.Number(body["startTs"]);
                    var end = (long)ApiState.Number(body["endTs"]);
                    var units = ApiState.Number(body["numberOfUnits"]);
                    if (units <= 0)
                        units = end > start && start > 0 ? s.Units(serviceType, start, end) : 1;
                    return Reply.Top(s.Costs(s.LocationOf(connector), serviceType, units, ApiState.Number(body["objectLength"]),
                        (int)ApiState.Number(body["nrOfPersons"]), reservation));
                }
            });

            // The first day a session started now would run into: the next stay booked on this connector.
            app.MapGet("/api-rest/connector/{connectorId}/endday", (string connectorId) =>
            {
                lock (s.Gate)
                {
                    var connector = s.Connector(connectorId);
                    if (connector == null)
                        return Reply.Error(Reply.NotFound, "Unknown connector");
                    var next = s.DayReservationsOn(connector).Where(r => r.End > ApiState.Now).OrderBy(r => r.Start).FirstOrDefault();
                    return Reply.Data(new JsonObject { ["firstUnavailableDay"] = next == null ? 0 : ApiState.Unix(ApiState.LocalDay(next.Start)) });
                }
            });

            app.MapPost("/api-rest/location/{locationId}/connectorsv2", async (HttpContext context, string locationId) =>
            {
                var body = await Reply.BodyAsync(context);
                lock (s.Gate)
                {
                    s.Sweep();
                    var location = s.Location(locationId);
                    if (location == null)
                        return Reply.Error(Reply.NotFound, "Unknown location");
                    var viewer = s.UserOf(context);
                    return Reply.Data(new JsonArray(s.ConnectorsIn(location, Str(body?["serviceType"]))
                        .Select(c => (JsonNode)Render.Connector(s, c, viewer)).ToArray()));
                }
            });
        }

        /// <summary>Why the user may not use the connector now, or null.</summary>
        private static IResult Refusal(ApiState s, JsonObject connector, User user)
        {
            if (Str(connector["state"]) == Names.ConnectorFaulted)
                return Reply.Error(Reply.NotAvailable, "The connector is out of order");
            var session = s.ActiveOn(connector);
            if (session != null && !(session.Blocked && session.User == user))
                return Reply.Error(Reply.NotAvailable, "The connector is in use");
            var now = ApiState.Now;
            if (s.DayReservationsOn(connector).Any(r => r.User != user && r.Start <= now && r.End > now))
                return Reply.Error(Reply.NotAvailable, "The connector is reserved");
            return null;
        }

        /// <summary>The session starts now; the answers to the questions are remembered on the subscription.</summary>
        private static void Run(ApiState s, SessionRec session, JsonObject body)
        {
            session.Blocked = false;
            session.Start = ApiState.Now;
            session.State = Names.SessionRunning;
            foreach (var field in body)
                (session.Request ??= new JsonObject())[field.Key] = field.Value?.DeepClone();
            session.Request ??= new JsonObject();
            session.Expiration = (long)ApiState.Number(body["endTs"]);
            if (session.Connector["pinCode"]?.GetValue<bool>() ?? false)
                session.PinCodes.Add(ApiState.RandomDigits(4));
            foreach (var (field, previous) in new[] { ("objectLength", "previousObjectLength"), ("objectName", "previousObjectName"), ("objectId", "previousObjectId") })
                if (!string.IsNullOrEmpty(Str(body[field])))
                    session.User.Subscription[previous] = Str(body[field]);
        }
    }
}
