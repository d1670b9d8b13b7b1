using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Maps the body used to open a chat on a topic within a session, with a first message.
    /// </summary>
    public class StartChat
    {
        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("topicId")]
        public string TopicId { get; set; }

        [JsonProperty("contentMessage")]
        public string ContentMessage { get; set; }
    }
}
