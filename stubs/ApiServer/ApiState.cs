// Stand-in for the backend (the server that commands the charge points): the state it keeps in
// memory. It starts from data.json and every request reads or changes it; nothing is canned.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>
    /// The enum names the app reads (003's enum declarations; the app parses them with Enum.TryParse).
    /// </summary>
    public static class Names
    {
        public const string ConnectorAvailable = "AVAILABLE";
        public const string ConnectorOccupied = "OCCUPIED";
        public const string ConnectorReserved = "Reserved";
        public const string ConnectorFaulted = "FAULTED";

        public const string SessionRunning = "SESSION_ON";
        public const string SessionBlocked = "SESSION_RESERVED";
        public const string SessionCompleted = "SESSION_FINISHED";
        public const string SessionCancelled = "SESSION_CANCELLED";
        public const string SessionTimedOut = "RESERVATION_TIMED_OUT";

        public const string StopRunning = "STOPPABLE";
        public const string StopBlocked = "CANCELLABLE";
        public const string StopNone = "NOT_STOPPABLE";

        public const string LocationAvailable = "AVAILABLE";
        public const string LocationLimited = "ReservedLimited";
        public const string LocationOccupied = "ReservedOccupied";
        public const string LocationInformationOnly = "INFORMATION_ONLY";

        public const string ReservationCreated = "Reserved";
        public const string ReservationCancelled = "CANCELED";

        public const string SessionTypeSubscription = "SUBSCRIPTION";
    }

    public class User
    {
        public string AccountId;
        public string SubscriptionId;
        public string Password;
        public JsonObject Account;
        public JsonObject Subscription;
        public JsonObject Permissions;
        public int BalanceCents;
        public long BalanceTime;
        public List<JsonObject> Mutations = new List<JsonObject>();
        public List<JsonObject> Invoices = new List<JsonObject>();
        public Dictionary<string, JsonNode> Feedback = new Dictionary<string, JsonNode>();
        public string ReviewAnswer;

        public string Currency => Account["currency"]?.GetValue<string>() ?? "EUR";
        public bool Prepaid => Account["account_prepaid"]?.GetValue<bool>() ?? false;
        public string Name => Subscription["name"]?.GetValue<string>();

        public bool Flag(string name) => Permissions?[name]?.GetValue<bool>() ?? false;
    }

    public class SessionRec
    {
        public string SessionId;
        public User User;
        public JsonObject Connector;
        public long Start;
        public long End;
        public long Expiration;
        public string State;
        public bool Blocked;
        public JsonObject Request;
        public int CostCents;
        public double Usage;
        public List<string> PinCodes = new List<string>();
        public bool Active => End == 0;
        /// <summary>In the account's active list: running, or ended less than two minutes ago (with its end state).</summary>
        public bool Listed => End == 0 || ApiState.Now - End < 120;
    }

    public class ReservationRec
    {
        public long ReservationId;
        public User User;
        public string LocationId;
        public string ServiceType;
        public string ConnectorId;
        public long Start;
        public long End;
        public bool Days;
        public string State = Names.ReservationCreated;
        public int CostCents;
        public JsonObject Request;
        public bool Cancelled => State == Names.ReservationCancelled;
    }

    public class MessageRec
    {
        public int MessageId;
        public long Timestamp;
        public string Sender;
        public string SubscriptionName;
        public string Content;
        /// <summary>When the app first fetched the chat with this message in it (seconds; 0 = not yet).</summary>
        public long RetrieveTs;
    }

    public class ChatRec
    {
        public string ChatId;
        public User User;
        public string SessionId;
        public JsonObject Topic;
        public long Timestamp;
        public List<MessageRec> Messages = new List<MessageRec>();
    }

    public class SmsRec
    {
        public string Code;
        public long SentAt;
        public bool Validated;
    }

    public class ApiState
    {
        /// <summary>
        /// RequestCode.TOKEN__WRONG of 003 (the app turns it into an AuthenticationException).
        /// </summary>
        public const int TokenWrong = 2;

        public readonly object Gate = new object();

        public bool MaintenanceShow;
        public readonly string MaintenanceTitle;
        public readonly string MaintenanceMessage;

        public readonly List<JsonObject> Platforms = new List<JsonObject>();
        public readonly JsonObject Texts;
        public readonly List<JsonObject> Topics;
        public readonly List<JsonObject> Locations;
        public readonly List<JsonObject> Connectors;
        public readonly JsonObject Meters;
        public readonly double VatPercentage;

        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public readonly Dictionary<string, SmsRec> Sms = new Dictionary<string, SmsRec>();
        public readonly List<SessionRec> Sessions = new List<SessionRec>();
        public readonly List<ReservationRec> Reservations = new List<ReservationRec>();
        public readonly List<ChatRec> Chats = new List<ChatRec>();
        public readonly Dictionary<string, byte[]> InvoiceFiles = new Dictionary<string, byte[]>();
        public readonly Dictionary<long, byte[]> Graphics = new Dictionary<long, byte[]>();

        private int _nextId = 1000;

        public ApiState(string json, bool maintenance)
        {
            var data = JsonNode.Parse(json).AsObject();
            MaintenanceShow = maintenance;
            MaintenanceTitle = Str(data["maintenance"]?["title"]);
            MaintenanceMessage = Str(data["maintenance"]?["message"]);
            Platforms.Add(data["platform"].AsObject());
            Texts = data["texts"].AsObject();
            Topics = Objects(data["topics"]);
            Locations = Objects(data["locations"]);
            Connectors = Objects(data["connectors"]);
            Meters = data["meters"].AsObject();
            VatPercentage = data["vatPercentage"]?.GetValue<double>() ?? 21;

            foreach (var location in Locations)
            {
                var details = location["details"];
                foreach (var picture in Objects(details?["thumbnails"]).Append(details?["locationMap"] as JsonObject).Where(x => x != null))
                    Graphics[picture["fullSizeGraphicId"].GetValue<long>()] = Pdf.Png;
            }

            foreach (var seed in Objects(data["accounts"]))
                Seed(seed);
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static string Str(JsonNode node) => node == null ? null : node.GetValueKind() == System.Text.Json.JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();

        public static List<JsonObject> Objects(JsonNode node) => node is JsonArray a ? a.OfType<JsonObject>().ToList() : new List<JsonObject>();

        public string NextId(string prefix) => prefix + (++_nextId).ToString(CultureInfo.InvariantCulture);

        public long NextNumber() => ++_nextId;

        public static string RandomDigits(int count)
        {
            var text = "";
            for (var i = 0; i < count; i++)
                text += RandomNumberGenerator.GetInt32(10).ToString(CultureInfo.InvariantCulture);
            return text;
        }

        /// <summary>The code the last POST login/validation "sent" to this mobile number, or null.</summary>
        public string GetSmsCode(string mobile)
        {
            lock (Gate)
                return Sms.TryGetValue(mobile, out var sms) ? sms.Code : null;
        }

        public void SetMaintenance(bool show)
        {
            lock (Gate)
                MaintenanceShow = show;
        }

        // ---- users and tokens -------------------------------------------------------------

        /// <summary>The user whose token the request carries, or null.</summary>
        public User UserOf(HttpContext context)
        {
            var token = context.Request.Headers["token"].ToString();
            return !string.IsNullOrEmpty(token) && Tokens.TryGetValue(token, out var user) ? user : null;
        }

        public User FindUser(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;
            return Users.FirstOrDefault(u => Same(Str(u.Subscription["username"]), name)
                                             || Same(Str(u.Subscription["email"]), name)
                                             || Same(Str(u.Account["email"]), name));
        }

        private static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        public string IssueToken(User user)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            Tokens[token] = user;
            return token;
        }

        public void RemoveUser(User user)
        {
            Users.Remove(user);
            foreach (var token in Tokens.Where(t => t.Value == user).Select(t => t.Key).ToList())
                Tokens.Remove(token);
        }

        public User AddUser(JsonObject account, JsonObject subscription, string password, JsonObject permissions)
        {
            var user = new User
            {
                AccountId = NextId("ACC-"),
                SubscriptionId = NextId("SUB-"),
                Password = password,
                Account = account,
                Subscription = subscription,
                Permissions = permissions ?? new JsonObject()
            };
            account["externalId"] = user.AccountId;
            subscription["subscriptionId"] = user.SubscriptionId;
            subscription.Remove("password");
            subscription["previousObjectLength"] ??= "0.0";
            Users.Add(user);
            return user;
        }

        /// <summary>A prepaid balance change, kept as a mutation.</summary>
        public void Mutate(User user, int cents, string description, string serviceType, long when)
        {
            user.Mutations.Add(new JsonObject
            {
                ["balanceCentsBefore"] = user.BalanceCents,
                ["balanceCentsAfter"] = user.BalanceCents + cents,
                ["mutationCents"] = cents,
                ["mutationDescription"] = description,
                ["mutationTimestamp"] = when,
                ["serviceType"] = serviceType,
                ["currency"] = user.Currency
            });
            user.BalanceCents += cents;
            user.BalanceTime = when;
        }

        private void Seed(JsonObject seed)
        {
            var user = AddUser(seed["account"].DeepClone().AsObject(), seed["subscription"].DeepClone().AsObject(),
                Str(seed["password"]), seed["permissions"]?.DeepClone().AsObject());
            var now = Now;

            foreach (var topUp in Objects(seed["topUps"]))
                Mutate(user, topUp["cents"].GetValue<int>(), "Top-up", null, now - (long)(topUp["daysAgo"].GetValue<double>() * 86400));

            foreach (var past in Objects(seed["sessions"]).OrderByDescending(x => x["startHoursAgo"].GetValue<double>()))
            {
                var connector = Connector(Str(past["connector"]));
                var start = now - (long)(past["startHoursAgo"].GetValue<double>() * 3600);
                var session = new SessionRec
                {
                    SessionId = NextId("S-"), User = user, Connector = connector, Start = start,
                    State = Names.SessionRunning, Request = new JsonObject()
                };
                Sessions.Add(session);
                if (past["hours"] != null)
                    Finish(session, start + (long)(past["hours"].GetValue<double>() * 3600), Names.SessionCompleted);
            }

            foreach (var invoice in Objects(seed["invoices"]))
            {
                var copy = invoice.DeepClone().AsObject();
                var daysAgo = copy["daysAgo"].GetValue<double>();
                copy.Remove("daysAgo");
                copy["date"] = now - (long)(daysAgo * 86400);
                copy["currency"] ??= user.Currency;
                copy["subscriptionName"] = user.Name;
                user.Invoices.Add(copy);
                InvoiceFiles[Str(copy["number"])] = Pdf.Invoice(Str(copy["number"]), user.Name, Str(copy["currency"]), Str(copy["costs"]));
            }

            foreach (var chat in Objects(seed["chats"]))
            {
                var rec = new ChatRec
                {
                    ChatId = NextId("CH-"), User = user,
                    SessionId = Sessions.LastOrDefault(s => s.User == user)?.SessionId,
                    Topic = Topics.First(t => Str(t["topicId"]) == Str(chat["topicId"])),
                };
                foreach (var message in Objects(chat["messages"]))
                {
                    var own = message["own"]?.GetValue<bool>() ?? false;
                    AddMessage(rec, own ? user.SubscriptionId : "Support", own ? user.Name : null, Str(message["text"]),
                        now - (long)(message["hoursAgo"].GetValue<double>() * 3600));
                }
                rec.Timestamp = rec.Messages.First().Timestamp;
                Chats.Add(rec);
            }
        }

        public void AddMessage(ChatRec chat, string sender, string subscriptionName, string text, long when)
        {
            chat.Messages.Add(new MessageRec
            {
                MessageId = (int)NextNumber(), Timestamp = when, Sender = sender, SubscriptionName = subscriptionName, Content = text
            });
        }

        // ---- locations, connectors, tariffs -----------------------------------------------

        public JsonObject Location(string id) => Locations.FirstOrDefault(l => Str(l["externalId"]) == id);

        public JsonObject Connector(string id) => Connectors.FirstOrDefault(c => Str(c["externalId"]) == id);

        public JsonObject Parent(JsonObject location) => Location(Str(location["parent"]));

        public JsonObject TopLevel(JsonObject location) => Parent(location) is JsonObject parent ? TopLevel(parent) : location;

        /// <summary>The location and every location below it.</summary>
        public IEnumerable<JsonObject> Tree(JsonObject location) =>
            new[] { location }.Concat(Locations.Where(l => Str(l["parent"]) == Str(location["externalId"])).SelectMany(Tree));

        public JsonObject LocationOf(JsonObject connector) => Location(Str(connector["locationId"]));

        public IEnumerable<JsonObject> ConnectorsIn(JsonObject location, string serviceType = null) =>
            Tree(location).SelectMany(l => Connectors.Where(c => Str(c["locationId"]) == Str(l["externalId"])))
                .Where(c => serviceType == null || Str(c["serviceType"]) == serviceType);

        /// <summary>The tariff components for a service type: the location's own, else its parent's.</summary>
        public List<JsonObject> Components(JsonObject location, string serviceType)
        {
            for (var l = location; l != null; l = Parent(l))
            {
                var tariff = Objects(l["pricing"]).FirstOrDefault(t => Str(t["serviceType"]) == serviceType);
                if (tariff != null)
                    return Objects(tariff["componentPriceObjects"]);
            }
            return new List<JsonObject>();
        }

        public static int Price(List<JsonObject> components, string type) =>
            components.Where(c => Str(c["type"]) == type).Sum(c => c["costCents"].GetValue<int>());

        public int TouristTax(JsonObject location)
        {
            for (var l = location; l != null; l = Parent(l))
                if (l["touristTaxCents"] != null)
                    return l["touristTaxCents"].GetValue<int>();
            return 0;
        }

        /// <summary>
        /// Price from the tariff: startup + units x (unit price + length x length price + persons x
        /// person price), plus the reservation fee for a reservation, plus tourist tax per person
        /// and unit for day services. All including VAT.
        /// </summary>
        public JsonObject Costs(JsonObject location, string serviceType, double units, double length, int persons, bool reservation)
        {
            var c = Components(location, serviceType);
            var perUnit = Price(c, "UNIT_PRICE") + length * Price(c, "OBJECT_LENGTH_PRICE") + persons * Price(c, "PER_PERSON_PRICE");
            var total = (int)Math.Round(Price(c, "STARTUP_PRICE") + units * perUnit + (reservation ? Price(c, "RESERVATION") : 0));
            total = Math.Max(total, Price(c, "MINIMUM_ADDITION"));
            var tax = IsDayService(serviceType) ? (int)Math.Round(units) * persons * TouristTax(location) : 0;
            var exVat = (int)Math.Round(total * 100 / (100 + VatPercentage));
            return new JsonObject
            {
                ["costsCents"] = total + tax,
                ["costsCentsExVat"] = exVat,
                ["vatCents"] = total - exVat,
                ["vatPercentage"] = VatPercentage,
                ["touristTaxCents"] = tax,
                ["costsCentsDeposit"] = Price(c, "DEPOSIT")
            };
        }

        /// <summary>Units between two times: nights for a day service, else metered hours.</summary>
        public double Units(string serviceType, long start, long end)
        {
            if (IsDayService(serviceType))
            {
                var nights = 0;
                for (var day = LocalDay(start); day <= LocalDay(end); day = day.AddDays(1))
                    if (CoversNight(start, end, day))
                        nights++;
                return Math.Max(1, nights);
            }
            return Math.Round((end - start) / 3600.0 * (Meter(serviceType)?["perHour"]?.GetValue<double>() ?? 1), 2);
        }

        public bool IsDayService(string serviceType) => Meter(serviceType)?["perDay"]?.GetValue<bool>() ?? false;

        public JsonObject Meter(string serviceType) => Meters[serviceType ?? ""] as JsonObject ?? Meters["default"] as JsonObject;

        // ---- sessions -----------------------------------------------------------------------

        /// <summary>Blocks that ran out become timed out; called before state is read.</summary>
        public void Sweep()
        {
            var now = Now;
            foreach (var session in Sessions.Where(s => s.Active && s.Blocked && s.Expiration > 0 && s.Expiration <= now).ToList())
                Finish(session, now, Names.SessionTimedOut);
        }

        public SessionRec ActiveOn(JsonObject connector) => Sessions.FirstOrDefault(s => s.Active && s.Connector == connector);

        /// <summary>A location's status from its connectors: all, some or none free, or information only.</summary>
        public string Status(JsonObject location)
        {
            var connectors = ConnectorsIn(location).ToList();
            if (connectors.Count == 0)
                return Names.LocationInformationOnly;
            var free = connectors.Count(c => Str(c["state"]) != Names.ConnectorFaulted && ActiveOn(c) == null);
            return free == connectors.Count ? Names.LocationAvailable : free > 0 ? Names.LocationLimited : Names.LocationOccupied;
        }

        /// <summary>Ends a session: usage from the meter of its service, cost from the tariff, paid from prepaid.</summary>
        public void Finish(SessionRec session, long end, string state)
        {
            session.End = end;
            session.State = state;
            if (session.Blocked || state != Names.SessionCompleted)
                return;
            var serviceType = Str(session.Connector["serviceType"]);
            var location = LocationOf(session.Connector);
            session.Usage = Units(serviceType, session.Start, Math.Max(end, session.Start));
            var request = session.Request;
            var persons = (int)Number(request["nrOfPersons"]);
            var costs = Costs(location, serviceType, session.Usage, Number(request["objectLength"]), persons, false);
            session.CostCents = costs["costsCents"].GetValue<int>();
            if (session.User.Prepaid && session.CostCents > 0)
                Mutate(session.User, -session.CostCents, Str(session.Connector["serviceName"]) + " " + Str(location["name"]), serviceType, end);
        }

        public static double Number(JsonNode node)
        {
            if (node == null)
                return 0;
            if (node.GetValueKind() == System.Text.Json.JsonValueKind.Number)
                return node.GetValue<double>();
            return double.TryParse(Str(node)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        public static string Money(int cents) => (cents / 100.0).ToString("0.00", CultureInfo.InvariantCulture);

        public string Text(string language, string identifier)
        {
            language = string.IsNullOrEmpty(language) ? "en" : language;
            var texts = Texts[language] as JsonObject ?? Texts[language.Split('-', '_')[0].ToLowerInvariant()] as JsonObject ?? Texts["en"].AsObject();
            return Str(texts[identifier]) ?? Str(Texts["en"][identifier]) ?? identifier;
        }

        // ---- day reservations -----------------------------------------------------------------

        public static DateTime LocalDay(long unix) => DateTimeOffset.FromUnixTimeSeconds(unix).ToLocalTime().Date;

        public static long Unix(DateTime local) => new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local)).ToUnixTimeSeconds();

        /// <summary>A stay covers night d when it is there at the midnight that ends day d.</summary>
        public static bool CoversNight(long start, long end, DateTime night) => start < Unix(night.AddDays(1)) && end > Unix(night.AddDays(1));

        public IEnumerable<ReservationRec> DayReservationsOn(JsonObject connector) =>
            Reservations.Where(r => r.Days && !r.Cancelled && r.ConnectorId == Str(connector["externalId"]));

        public bool FreeFor(JsonObject connector, long start, long end) =>
            !DayReservationsOn(connector).Any(r => r.Start < end && r.End > start);

        /// <summary>True when every connector of the service at the location has a stay that night.</summary>
        public bool NightFull(JsonObject location, string serviceType, DateTime night)
        {
            var connectors = ConnectorsIn(location, serviceType).ToList();
            return connectors.All(c => DayReservationsOn(c).Any(r => CoversNight(r.Start, r.End, night)));
        }
    }
}
