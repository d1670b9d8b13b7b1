// Stand-in for the backend (the server that commands the charge points): accounts, subscriptions,
// prepaid balance, invoices, review and feedback, and the user's transactions.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class AccountRoutes
    {
        private static string Str(JsonNode node) => ApiState.Str(node);

        /// <summary>Request keys that belong to the subscription or the sign-up, not to the account.</summary>
        private static readonly string[] NotAccount =
        {
            "sublabel", "userName", "password", "validationCode", "mobile", "pushNotification", "emailNotification",
            "locationExternalId", "tcVersion", "tcAcceptedAnswer"
        };

        public static void Map(WebApplication app, ApiState s)
        {
            // Sign-up: needs a mobile number that passed the SMS check with the same code.
            app.MapPost("/api-rest/account", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var mobiles = ApiState.Objects(body["mobile"]);
                    var mobile = Str(mobiles.FirstOrDefault()?["mobile"]) ?? "";
                    if (!s.Sms.TryGetValue(mobile, out var sms) || !sms.Validated || sms.Code != Str(body["validationCode"]))
                        return Reply.Error(Reply.WrongSmsCode, "The mobile number has not been validated");
                    var email = Str(body["email"]);
                    var username = Str(body["userName"]) ?? email;
                    if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(Str(body["password"])))
                        return Reply.Error(Reply.BadRequest, "User name and password are required");
                    if (s.FindUser(username) != null || s.FindUser(email) != null)
                        return Reply.Error(Reply.AlreadyRegistered, "There is already an account with this e-mail address");

                    var account = new JsonObject();
                    foreach (var field in body.Where(f => !NotAccount.Contains(f.Key)))
                        account[field.Key] = field.Value?.DeepClone();
                    account["phoneNumber"] = mobile;
                    var subscription = new JsonObject
                    {
                        ["name"] = (Str(body["firstName"]) + " " + Str(body["lastName"])).Trim(),
                        ["username"] = username,
                        ["email"] = email,
                        ["offlineAllowed"] = false,
                        ["manageOthers"] = false,
                        ["startMultiple"] = false,
                        ["startForOthers"] = false,
                        ["emailNotification"] = body["emailNotification"]?.DeepClone(),
                        ["pushNotification"] = body["pushNotification"]?.DeepClone(),
                        ["mobile"] = body["mobile"]?.DeepClone(),
                        ["language"] = body["language"]?.DeepClone() ?? "en",
                        ["locationExternalId"] = body["locationExternalId"]?.DeepClone(),
                        ["tcVersion"] = body["tcVersion"]?.DeepClone(),
                        ["tcAcceptedAnswer"] = body["tcAcceptedAnswer"]?.DeepClone()
                    };
                    var user = s.AddUser(account, subscription, Str(body["password"]), new JsonObject
                    {
                        ["administrator"] = true, ["viewInvoice"] = true, ["apiMessagePermission"] = true
                    });
                    s.Sms.Remove(mobile);
                    return LoginRoutes.LoginReply(s, user);
                }
            });

            app.MapGet("/api-rest/account", (HttpContext context) => WithUser(s, context, user => Reply.Data(user.Account.DeepClone())));

            app.MapPut("/api-rest/account", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    foreach (var field in body.Where(f => f.Key != "externalId"))
                        user.Account[field.Key] = field.Value?.DeepClone();
                    return Reply.Ok();
                });
            });

            // Ends the account: user, subscription and tokens go.
            app.MapDelete("/api-rest/account/{accountId}", (HttpContext context, string accountId) => WithUser(s, context, user =>
            {
                if (accountId != user.AccountId)
                    return Reply.Error(Reply.NotAllowed, "This is not your account");
                s.RemoveUser(user);
                return Reply.Ok();
            }));

            app.MapGet("/api-rest/account/getprepaid", (HttpContext context) => WithUser(s, context, user => Reply.Top(new JsonObject
            {
                ["accountId"] = user.AccountId,
                ["currency"] = user.Currency,
                ["balanceCents"] = user.BalanceCents,
                ["balanceDateTime"] = user.BalanceTime == 0 ? null : user.BalanceTime
            })));

            app.MapGet("/api-rest/account/getprepaidmutations", (HttpContext context) => WithUser(s, context, user =>
                Reply.Data(new JsonArray(user.Mutations.AsEnumerable().Reverse().Select(m => m.DeepClone()).ToArray()))));

            // Refund: the balance goes back to 0, kept as a mutation.
            app.MapPost("/api-rest/account/returnprepaid", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    if (Str(body["accountId"]) != user.AccountId)
                        return Reply.Error(Reply.NotAllowed, "This is not your account");
                    if (user.BalanceCents <= 0)
                        return Reply.Error(Reply.NotAvailable, "There is no balance to return");
                    s.Mutate(user, -user.BalanceCents, "Refund", null, ApiState.Now);
                    return Reply.Ok();
                });
            });

            app.MapGet("/api-rest/account/invoices", (HttpContext context) => WithUser(s, context, user =>
                Reply.Data(new JsonArray(user.Invoices.OrderByDescending(i => i["date"].GetValue<long>()).Select(i => i.DeepClone()).ToArray()))));

            app.MapGet("/api-rest/account/invoices/{invoiceId}", (HttpContext context, string invoiceId) => WithUser(s, context, user =>
            {
                var invoice = user.Invoices.FirstOrDefault(i => Str(i["number"]) == invoiceId);
                return invoice == null ? Reply.Error(Reply.NotFound, "Unknown invoice") : Reply.Data(invoice.DeepClone());
            }));

            // The file itself: raw bytes, no envelope; 404 for an invoice that isn't the user's.
            app.MapGet("/api-rest/account/invoices/{invoiceId}/file", (HttpContext context, string invoiceId) =>
            {
                lock (s.Gate)
                {
                    var user = s.UserOf(context);
                    if (user == null)
                        return Results.Unauthorized();
                    if (!user.Invoices.Any(i => Str(i["number"]) == invoiceId) || !s.InvoiceFiles.TryGetValue(invoiceId, out var pdf))
                        return Results.NotFound();
                    return Results.Bytes(pdf, "application/pdf");
                }
            });

            app.MapGet("/api-rest/subscription", (HttpContext context) => WithUser(s, context, user => Reply.Data(user.Subscription.DeepClone())));

            app.MapPut("/api-rest/subscription", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    foreach (var field in body.Where(f => f.Key != "subscriptionId" && f.Key != "password"))
                    {
                        if (field.Value == null && (field.Key == "username" || field.Key == "email"))
                            continue;
                        user.Subscription[field.Key] = field.Value?.DeepClone();
                    }
                    return Reply.Ok();
                });
            });

            app.MapPut("/api-rest/subscription/feedback/{sessionId}", async (HttpContext context, string sessionId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    if (!s.Sessions.Any(x => x.SessionId == sessionId && x.User == user))
                        return Reply.Error(Reply.NotFound, "Unknown session");
                    user.Feedback[sessionId] = body;
                    return Reply.Ok();
                });
            });

            app.MapPut("/api-rest/subscription/review", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    user.ReviewAnswer = Str(body["answer"]);
                    return Reply.Ok();
                });
            });

            // The user's sessions, running first, then newest first, filtered by active (running or just ended) /
            // transactionId, paged by start / count.
            app.MapPost("/api-rest/usertransactions", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return WithUser(s, context, user =>
                {
                    var subscriptionId = Str(body["subscriptionId"]);
                    if (subscriptionId != null && subscriptionId != user.SubscriptionId)
                        return Reply.Error(Reply.NotAllowed, "This is not your subscription");
                    var sessions = s.Sessions.Where(x => x.User == user);
                    if (body["active"] != null)
                        sessions = sessions.Where(x => x.Listed == body["active"].GetValue<bool>());
                    if (Str(body["transactionId"]) is string id)
                        sessions = sessions.Where(x => x.SessionId == id);
                    sessions = sessions.OrderByDescending(x => x.Active).ThenByDescending(x => Math.Max(x.Start, x.End))
                        .Skip(body["start"]?.GetValue<int>() ?? 0);
                    if (body["count"] != null)
                        sessions = sessions.Take(body["count"].GetValue<int>());
                    var language = context.Request.Headers["language"].ToString();
                    return Reply.Data(new JsonArray(sessions.Select(x => (JsonNode)Render.Transaction(s, x, language)).ToArray()));
                });
            });
        }

        /// <summary>Runs the handler for the token's user under the lock; no user → TOKEN__WRONG.</summary>
        public static IResult WithUser(ApiState s, HttpContext context, Func<User, IResult> handler)
        {
            lock (s.Gate)
            {
                s.Sweep();
                var user = s.UserOf(context);
                return user == null ? Reply.TokenWrong() : handler(user);
            }
        }
    }
}
