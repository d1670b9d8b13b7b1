using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Maps a chat reference and the timestamp of its last retrieved message, held as an int.
    /// </summary>
    public class SimpleChatObject
    {
        [JsonProperty("chatId")]
        public string ChatId { get; set; }

        [JsonProperty("retrievedTsOfLastChatMessage")]
        public int RetrievedTsOfLastChatMessage { get; set; }

        /// <summary>
        /// This stays null when the JSON leaves the field out, which keeps "absent" apart from
        /// false.
        /// </summary>
        [JsonProperty("notificationTopic")]
        public bool? NotificationTopic { get; set; }
    }
}
