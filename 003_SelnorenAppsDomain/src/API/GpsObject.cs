/*
 * Uses the same JSON keys as Gps but with non-nullable doubles, so a coordinate absent from the
 * JSON is left at 0.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class GpsObject
    {
        [JsonProperty("latitude")]
        public double Latitude { get; set; }
        
        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
