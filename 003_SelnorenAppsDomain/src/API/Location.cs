/*
 * Maps a location with its services, service types, child locations and connectors from JSON, and
 * derives a typed location kind from the string LocationTypeV2.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Location
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("externalId")]
        public string ExternalId { get; set; }
        
        [JsonProperty("locationTypeV2")]
        public string LocationTypeV2 { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived value out of serialization. When LocationTypeV2 is null or
        /// does not parse to a LocationType, the property returns OTHER, so callers always get a
        /// value.
        /// </summary>
        [JsonIgnore]
        public LocationType LocationTypeEnum => 
            LocationType.TryParse(LocationTypeV2, out LocationType value) ? value : 
                LocationType.OTHER;
        
        [JsonProperty("services")]
        public IEnumerable<ServiceObject> Services { get; set; }
        
        [JsonProperty("serviceTypes")]
        public IEnumerable<ServiceTypesObject> ServiceTypes { get; set; }
        
        [JsonProperty("childLocations")]
        public IEnumerable<SimpleLocation> ChildLocations { get; set; }
        
        [JsonProperty("connectors")]
        public IEnumerable<Connector> Connectors { get; set; }
    }
}
