// Stand-in for the backend (the server that commands the charge points): turns the state into the
// JSON objects the app reads, under the app's JSON names.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public static class Render
    {
        private static string Str(JsonNode node) => ApiState.Str(node);

        /// <summary>The connector as the viewer sees it: its state follows the sessions on it.</summary>
        public static JsonObject Connector(ApiState s, JsonObject connector, User viewer)
        {
            var json = connector.DeepClone().AsObject();
            json["location"] = Str(s.LocationOf(connector)["name"]);
            json["pricing"] = new JsonArray(new JsonObject
            {
                ["serviceType"] = Str(connector["serviceType"]),
                ["componentPriceObjects"] = new JsonArray(s.Components(s.LocationOf(connector), Str(connector["serviceType"])).Select(c => c.DeepClone()).ToArray())
            });
            var session = s.ActiveOn(connector);
            var last = s.Sessions.Where(x => x.Connector == connector && x.Start > 0).OrderBy(x => x.Start).LastOrDefault();
            json["lastSessionStartDateTime"] = last?.Start ?? 0;
            if (Str(connector["state"]) == Names.ConnectorFaulted)
            {
                json["stateDescription"] = s.Text(null, "EConnectorState." + Names.ConnectorFaulted);
                return json;
            }
            if (session == null)
            {
                json["state"] = Names.ConnectorAvailable;
            }
            else if (session.Blocked)
            {
                json["state"] = session.User == viewer ? Names.ConnectorReserved : Names.ConnectorOccupied;
                if (session.User == viewer)
                    json["reservation"] = new JsonObject
                    {
                        ["timeOfArrival"] = 0,
                        ["checkoutTime"] = 0,
                        ["endDateTime"] = session.Expiration,
                        ["objectLength"] = Str(session.Request["objectLength"]),
                        ["nrOfPersons"] = Str(session.Request["nrOfPersons"]),
                        ["objectName"] = Str(session.Request["objectName"]),
                        ["objectId"] = Str(session.Request["objectId"]),
                        ["freeFormQuestionValue"] = Str(session.Request["freeFormQuestionValue"])
                    };
            }
            else
            {
                json["state"] = Names.ConnectorOccupied;
                json["runTimeText"] = TimeSpan.FromSeconds(Math.Max(0, ApiState.Now - session.Start)).ToString(@"h\:mm");
            }
            json["stateDescription"] = s.Text(null, "EConnectorState." + Str(json["state"]));
            return json;
        }

        public static JsonObject Transaction(ApiState s, SessionRec session, string language)
        {
            var connector = session.Connector;
            var location = s.LocationOf(connector);
            var serviceType = Str(connector["serviceType"]);
            var meter = s.Meter(serviceType);
            var usage = session.Active && !session.Blocked ? LiveUsage(s, session) : session.Usage;
            string stoppability = session.Active ? session.Blocked ? Names.StopBlocked : Names.StopRunning : Names.StopNone;
            return new JsonObject
            {
                ["sessionId"] = session.SessionId,
                ["connectorId"] = Str(connector["externalId"]),
                ["startDateTime"] = session.Start,
                ["endDateTime"] = session.End,
                ["expirationDateTime"] = session.Expiration,
                ["locationName"] = Str(location["name"]),
                ["locationId"] = Str(location["externalId"]),
                ["usage"] = usage.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture),
                ["unit"] = Str(meter?["unit"]),
                ["stateTranslation"] = new JsonObject { ["type"] = session.State, ["name"] = s.Text(language, "ESessionState." + session.State) },
                ["service"] = new JsonObject { ["type"] = serviceType, ["name"] = Str(connector["serviceName"]) },
                ["totalcost"] = session.User.Currency + " " + ApiState.Money(session.CostCents),
                ["lastMessageRetrievedTs"] = null,
                ["typeTranslation"] = new JsonObject { ["type"] = Names.SessionTypeSubscription, ["name"] = s.Text(language, "ESessionType." + Names.SessionTypeSubscription) },
                ["connectorOptionalName"] = Str(connector["optionalName"]),
                ["pinCodes"] = new JsonArray(session.PinCodes.Select(p => (JsonNode)p).ToArray()),
                ["stoppability"] = new JsonObject { ["value"] = stoppability, ["applicableUntil"] = session.Active ? session.Expiration : 0 }
            };
        }

        /// <summary>Usage so far of a running session, from its service's meter.</summary>
        public static double LiveUsage(ApiState s, SessionRec session)
        {
            return s.Units(Str(session.Connector["serviceType"]), session.Start, Math.Max(ApiState.Now, session.Start));
        }

        public static JsonObject Reservation(ApiState s, ReservationRec r, string language)
        {
            var location = s.Location(r.LocationId);
            var service = ApiState.Objects(location["services"]).FirstOrDefault(x => Str(x["type"]) == r.ServiceType)
                          ?? ApiState.Objects(s.Parent(location)?["services"]).FirstOrDefault(x => Str(x["type"]) == r.ServiceType);
            return new JsonObject
            {
                ["reservationId"] = r.ReservationId,
                ["start"] = r.Start,
                ["end"] = r.End,
                ["timeOfArrival"] = r.Start,
                ["checkoutTime"] = r.End,
                ["locationName"] = Str(location["name"]),
                ["state"] = r.State,
                ["stateDescription"] = s.Text(language, "EReservationState." + r.State),
                ["serviceType"] = r.ServiceType,
                ["serviceDescription"] = Str(service?["name"]) ?? r.ServiceType,
                ["totalCostsCents"] = r.CostCents,
                ["pricingInformation"] = new JsonArray(s.Components(location, r.ServiceType).Select(c => c.DeepClone()).ToArray())
            };
        }

        /// <summary>A chat message; chat times are in milliseconds, retrieveTs in seconds (the app reads it as an int).</summary>
        public static JsonObject Message(MessageRec m, string translateTo) => new JsonObject
        {
            ["messageId"] = m.MessageId,
            ["timestamp"] = m.Timestamp * 1000,
            ["sender"] = m.Sender,
            ["subscriptionName"] = m.SubscriptionName,
            ["contentMessage"] = translateTo == null ? m.Content : "[" + translateTo + "] " + m.Content,
            ["retrieveTs"] = m.RetrieveTs
        };

        public static JsonObject Chat(ApiState s, ChatRec chat)
        {
            var session = s.Sessions.FirstOrDefault(x => x.SessionId == chat.SessionId);
            var last = chat.Messages.LastOrDefault();
            return new JsonObject
            {
                ["chatId"] = chat.ChatId,
                ["sessionId"] = chat.SessionId,
                ["topic"] = chat.Topic == null ? null : new JsonObject
                {
                    ["topicId"] = Str(chat.Topic["topicId"]),
                    ["name"] = Str(chat.Topic["name"]),
                    ["notificationTopic"] = chat.Topic["notificationTopic"]?.GetValue<bool>() ?? false
                },
                ["lastMessage"] = last == null ? null : Message(last, null),
                ["timestamp"] = chat.Timestamp * 1000,
                ["lastTimestamp"] = (last?.Timestamp ?? chat.Timestamp) * 1000,
                ["serviceType"] = session != null ? Str(session.Connector["serviceType"]) : Str(chat.Topic?["serviceType"])
            };
        }

        public static JsonObject SimpleLocation(ApiState s, JsonObject location) => new JsonObject
        {
            ["topLevelName"] = Str(s.TopLevel(location)["name"]),
            ["name"] = Str(location["name"]),
            ["externalId"] = Str(location["externalId"]),
            ["gps"] = location["gps"]?.DeepClone(),
            ["info"] = Str(location["info"]),
            ["locationStatus"] = s.Status(location)
        };
    }
}
