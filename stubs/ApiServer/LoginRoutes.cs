// Stand-in for the backend (the server that commands the charge points): log in, log out, change
// password, and the SMS check of a mobile number.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class LoginRoutes
    {
        /// <summary>A new SMS to the same number is refused for this many seconds.</summary>
        public const int SmsResendSeconds = 30;

        /// <summary>LoginResponse: a new token and the user's flags in "login", the running sessions in "activeSessions".</summary>
        public static IResult LoginReply(ApiState s, User user)
        {
            var token = s.IssueToken(user);
            s.Sweep();
            var login = new JsonObject
            {
                ["email"] = ApiState.Str(user.Subscription["email"]),
                ["username"] = ApiState.Str(user.Subscription["username"]),
                ["externalId"] = user.AccountId,
                ["language"] = ApiState.Str(user.Subscription["language"]),
                ["token"] = token
            };
            foreach (var flag in new[] { "offlineAllowed", "manageOthers", "startMultiple", "startForOthers" })
                login[flag] = user.Subscription[flag]?.GetValue<bool>() ?? user.Flag(flag);
            foreach (var flag in new[] { "viewInvoice", "administrator", "apiMessagePermission" })
                login[flag] = user.Flag(flag);
            login["timeForReview"] = user.Flag("timeForReview") && (user.ReviewAnswer == null || user.ReviewAnswer == "ASK_LATER");
            return Reply.Top(new JsonObject
            {
                ["login"] = login,
                ["activeSessions"] = new JsonArray(s.Sessions.Where(x => x.User == user && x.Active)
                    .Select(x => (JsonNode)new JsonObject { ["sessionId"] = x.SessionId }).ToArray())
            });
        }

        public static void Map(WebApplication app, ApiState s)
        {
            app.MapPost("/api-rest/login", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var user = s.FindUser(ApiState.Str(body["email"])) ?? s.FindUser(ApiState.Str(body["username"]));
                    if (user == null)
                        return Reply.Error(Reply.UnknownUser, "Unknown user name or e-mail address");
                    if (user.Password != ApiState.Str(body["password"]))
                        return Reply.Error(Reply.WrongPassword, "Wrong password");

                    return LoginReply(s, user);
                }
            });

            app.MapPost("/api-rest/login/logout", (HttpContext context) =>
            {
                lock (s.Gate)
                {
                    if (s.UserOf(context) == null)
                        return Reply.TokenWrong();
                    s.Tokens.Remove(context.Request.Headers["token"].ToString());
                    return Reply.Ok();
                }
            });

            app.MapPost("/api-rest/login/changepassword", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var user = s.UserOf(context);
                    if (user == null)
                        return Reply.TokenWrong();
                    if (user.Password != ApiState.Str(body["oldPassword"]))
                        return Reply.Error(Reply.WrongPassword, "The current password is wrong");
                    if (string.IsNullOrEmpty(ApiState.Str(body["newPassword"])))
                        return Reply.Error(Reply.BadRequest, "The new password is empty");
                    user.Password = ApiState.Str(body["newPassword"]);
                    return Reply.Ok();
                }
            });

            // Sends a code by "SMS": the server's console shows it. The token header holds the
            // reCAPTCHA token here.
            app.MapPost("/api-rest/login/validation", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    // Any non-empty token header passes as a reCAPTCHA check in this stub. Real
                    // reCAPTCHA only counts as passed once the server has sent the token to
                    // Google's verification service and received a success answer.
                    if (string.IsNullOrEmpty(context.Request.Headers["token"].ToString()))
                        return Reply.Error(Reply.Captcha, "The reCAPTCHA check failed");
                    var mobile = ApiState.Str(body["mobile"]);
                    if (string.IsNullOrWhiteSpace(mobile))
                        return Reply.Error(Reply.BadRequest, "No mobile number");
                    if (s.Sms.TryGetValue(mobile, out var earlier) && !earlier.Validated && ApiState.Now - earlier.SentAt < SmsResendSeconds)
                        return Reply.Error(Reply.SmsAlreadySent, "An SMS was sent to this number a moment ago");
                    var sms = new SmsRec { Code = ApiState.RandomDigits(6), SentAt = ApiState.Now };
                    s.Sms[mobile] = sms;
                    Console.WriteLine("[sms] " + mobile + " " + sms.Code);
                    return Reply.Data(true);
                }
            });

            app.MapPut("/api-rest/login/validation", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                lock (s.Gate)
                {
                    var mobile = ApiState.Str(body["mobile"]) ?? "";
                    if (!s.Sms.TryGetValue(mobile, out var sms) || sms.Code != ApiState.Str(body["validationCode"])?.Trim())
                        return Reply.Error(Reply.WrongSmsCode, "Wrong validation code");
                    sms.Validated = true;
                    return Reply.Data(true);
                }
            });
        }
    }
}
