/*
 * Latitude and longitude as nullable doubles, so a coordinate missing from the JSON stays null
 * instead of becoming 0.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Gps
    {
        [JsonProperty("latitude")]
        public double? Latitude { get; set; }
        
        [JsonProperty("longitude")]
        public double? Longitude { get; set; }
    }
}
