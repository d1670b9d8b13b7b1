using System;
using System.ComponentModel;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// A chat with its topic and last message. SessionId is empty for a general chat. Both
    /// timestamps arrive in milliseconds.
    /// </summary>
    public class ChatObject
    {
        [JsonProperty("chatId")]
        public string ChatId { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("serviceType")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        /// <summary>
        /// Unknown or null types map to OTHER.
        /// </summary>
        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("topic")]
        public SimpleTopicObject Topic { get; set; }

        [JsonProperty("lastMessage")]
        public LastMessage LastMessage { get; set; }

        [JsonProperty("timestamp")]
        public long TimeStampUnix { get; set; }

        /// <summary>
        /// When the chat was opened.
        /// </summary>
        [JsonIgnore]
        public DateTime TimeStamp => DateTimeExtensions.UnixToDateTime(TimeStampUnix / 1000);

        [JsonProperty("lastTimestamp")]
        public long LastTimeStamp { get; set; }
    }
}
