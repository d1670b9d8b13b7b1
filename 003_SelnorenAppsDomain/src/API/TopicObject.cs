/*
 * Maps a chat topic. Its service type string is turned into EServiceType with Null, not OTHER, as
 * the fallback. Name serves as DisplayName and as the ToString result.
 */
using System;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class TopicObject
    {
        [JsonProperty("topicId")]
        public string TopicId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("serviceType")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.Null;

        [JsonProperty("labelName")]
        public string LabelName { get; set; }

        public string DisplayName => Name;

        public override string ToString() => Name;
    }
}
