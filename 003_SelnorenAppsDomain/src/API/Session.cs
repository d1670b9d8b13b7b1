/*
 * Holds the session identifier sent or received as "sessionId".
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Session
    {
        [JsonProperty("sessionId")]
        public string SessionId { get; set; }
    }
}
