/*
 * Maps a topic reference: its ID, its name and a required flag for notification topics.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SimpleTopicObject
    {
        [JsonProperty("topicId")]
        public string TopicId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("notificationTopic")]
        public bool NotificationTopic { get; set; }
    }
}
