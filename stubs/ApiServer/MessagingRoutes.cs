// Stand-in for the backend (the server that commands the charge points): support chats, their
// topics and messages.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class MessagingRoutes
    {
        private static string Str(JsonNode node) => ApiState.Str(node);

        public static void Map(WebApplication app, ApiState s)
        {
            // Topics of a service type, and the general ones (no service type).
            app.MapGet("/api-rest/chat/topics/{serviceType}", (string serviceType) =>
            {
                lock (s.Gate)
                    return Reply.Data(new JsonArray(s.Topics
                        .Where(t => Str(t["serviceType"]) == null || string.Equals(Str(t["serviceType"]), serviceType, StringComparison.OrdinalIgnoreCase))
                        .Select(t => t.DeepClone()).ToArray()));
            });

            app.MapPost("/api-rest/chat", async (HttpContext context) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var topic = s.Topics.FirstOrDefault(t => Str(t["topicId"]) == Str(body["topicId"]));
                    if (topic == null && Str(body["topicId"]) != null)
                        return Reply.Error(Reply.NotFound, "Unknown topic");
                    var sessionId = Str(body["sessionId"]);
                    if (!string.IsNullOrEmpty(sessionId) && !s.Sessions.Any(x => x.SessionId == sessionId && x.User == user))
                        return Reply.Error(Reply.NotFound, "Unknown session");
                    var chat = new ChatRec { ChatId = s.NextId("CH-"), User = user, SessionId = sessionId, Topic = topic, Timestamp = ApiState.Now };
                    if (!string.IsNullOrWhiteSpace(Str(body["contentMessage"])))
                        s.AddMessage(chat, user.SubscriptionId, user.Name, Str(body["contentMessage"]), chat.Timestamp);
                    s.Chats.Add(chat);
                    return Reply.Data(Render.Chat(s, chat));
                });
            });

            app.MapPost("/api-rest/chat/{chatId}/message", async (HttpContext context, string chatId) =>
            {
                var body = await Reply.BodyAsync(context) ?? new JsonObject();
                return AccountRoutes.WithUser(s, context, user =>
                {
                    var chat = s.Chats.FirstOrDefault(c => c.ChatId == chatId && c.User == user);
                    if (chat == null)
                        return Reply.Error(Reply.NotFound, "Unknown chat");
                    if (string.IsNullOrWhiteSpace(Str(body["contentMessage"])))
                        return Reply.Error(Reply.BadRequest, "Empty message");
                    s.AddMessage(chat, user.SubscriptionId, user.Name, Str(body["contentMessage"]), ApiState.Now);
                    return Reply.Ok();
                });
            });

            // The user's chats, newest first; ?sessionId= keeps those of one session.
            app.MapGet("/api-rest/chats", (HttpContext context, string sessionId) => AccountRoutes.WithUser(s, context, user =>
                Reply.Data(new JsonArray(s.Chats.Where(c => c.User == user && (sessionId == null || c.SessionId == sessionId))
                    .OrderByDescending(c => c.Messages.LastOrDefault()?.Timestamp ?? c.Timestamp)
                    .Select(c => (JsonNode)Render.Chat(s, c)).ToArray()))));

            // The messages of a chat, newest first (ties by message id), now marked retrieved; translate=true marks each
            // text as translated: "[<language>] ".
            app.MapGet("/api-rest/chat/{chatId}", (HttpContext context, string chatId, bool? translate) => AccountRoutes.WithUser(s, context, user =>
            {
                var chat = s.Chats.FirstOrDefault(c => c.ChatId == chatId && c.User == user);
                if (chat == null)
                    return Reply.Error(Reply.NotFound, "Unknown chat");
                var language = context.Request.Headers["language"].ToString();
                var to = translate == true ? string.IsNullOrEmpty(language) ? "en" : language : null;
                foreach (var message in chat.Messages.Where(m => m.RetrieveTs == 0))
                    message.RetrieveTs = ApiState.Now;
                return Reply.Data(new JsonArray(chat.Messages.OrderByDescending(m => m.Timestamp).ThenByDescending(m => m.MessageId)
                    .Select(m => (JsonNode)Render.Message(m, to)).ToArray()));
            }));
        }
    }
}
