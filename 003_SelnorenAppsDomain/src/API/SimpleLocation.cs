/*
 * Maps a location summary with its GPS point, info text and status. Name doubles as the display
 * text and the ToString result.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SimpleLocation
    {
        [JsonIgnore]
        public bool FirstObject;

        [JsonProperty("topLevelName")]
        public string TopLevelName { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("gps")]
        public Gps GPS { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }

        [JsonProperty("locationStatus")]
        public  ELocationStatus LocationStatus { get; set; }

        public string DisplayName => Name;

        public override string ToString() => Name;

        /// <summary>
        /// This is true for every status except INFORMATION_ONLY, including any status value added
        /// later.
        /// </summary>
        public bool IsLocationWithServices
        {
            get
            {
                return LocationStatus != ELocationStatus.INFORMATION_ONLY;
            }
        }
    }
}
