// Stand-in for the backend (the server that commands the charge points): the reply envelope.
// Every API reply is HTTP 200 with {errorCode, errorDescription, errorDetailMessage, data}; a refused
// request carries a non-zero errorCode.
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class Reply
    {
        public const int UnknownUser = 21;
        public const int WrongPassword = 22;
        public const int AlreadyRegistered = 23;
        public const int NotFound = 30;
        public const int NotAllowed = 31;
        public const int NotAvailable = 32;
        public const int BadRequest = 33;
        public const int WrongSmsCode = 41;
        public const int SmsAlreadySent = 80;
        public const int Captcha = 81;

        public static JsonObject Envelope(int code = 0, string description = null, string detail = null) => new JsonObject
        {
            ["errorCode"] = code,
            ["errorDescription"] = description,
            ["errorDetailMessage"] = detail,
            ["token_expire_ts"] = 0,
            ["serverTime"] = ApiState.Now
        };

        /// <summary>The envelope with the payload under "data".</summary>
        public static IResult Data(JsonNode data)
        {
            var envelope = Envelope();
            envelope["data"] = data;
            return Json(envelope);
        }

        /// <summary>The envelope with the fields at the top level (LoginResponse, CostsResult, ...).</summary>
        public static IResult Top(JsonObject fields)
        {
            var envelope = Envelope();
            foreach (var field in fields.ToArray())
            {
                fields.Remove(field.Key);
                envelope[field.Key] = field.Value;
            }
            return Json(envelope);
        }

        public static IResult Ok() => Json(Envelope());

        public static IResult Error(int code, string description) => Json(Envelope(code, description, description));

        /// <summary>No description, so the app takes the code itself (RequestCode.TOKEN__WRONG).</summary>
        public static IResult TokenWrong() => Json(Envelope(ApiState.TokenWrong, null, "Missing or unknown token"));

        public static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");

        /// <summary>The request body as JSON; null for an empty body, a JSON null or bad JSON.</summary>
        public static async Task<JsonObject> BodyAsync(HttpContext context)
        {
            using var reader = new StreamReader(context.Request.Body);
            var text = await reader.ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
