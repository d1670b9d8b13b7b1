/*
 * Carries the filter criteria for a location search as one JSON object: an enum sublabel, string
 * lists of location types, statuses and types, per-facility lists of accepted availability values,
 * nullable yes/no flags and size limits, paging by start and count, and an optional point with a
 * range. Newtonsoft maps each property to the key in its attribute, which is lower camel case
 * except for LenghtOfStay, whose key keeps a capital L.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API
{
    public class FilteredGpsLocation
    {
        [JsonProperty("sublabel")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ESublabelConstants? SubLabel { get; set; }
        
        [JsonProperty("locationType")]
        public IEnumerable<string> LocationType { get; set; }
        
        [JsonProperty("count")]
        public int Count { get; set; } = 1000;
        
        [JsonProperty("dogsAllowed")]
        public bool? DogsAllowed { get; set; }
        
        [JsonProperty("facilitiesForDisabled")]
        public bool? FacilitiesForDisabled { get; set; }
        
        /// <summary>
        /// Each facility filter is a collection of availability values rather than a single one, so
        /// several accepted states can be given at once, and null leaves that facility unfiltered
        /// in the object.
        /// </summary>
        [JsonProperty("electricity")]
        public IEnumerable<EFacilityAvailability> Electricity { get; set; }
        
        [JsonProperty("tapwater")]
        public IEnumerable<EFacilityAvailability> Tapwater { get; set; }
        
        [JsonProperty("gasAccess")]
        public IEnumerable<EFacilityAvailability> GasAccess { get; set; }
        
        [JsonProperty("wifi")]
        public IEnumerable<EFacilityAvailability> Wifi { get; set; }
        
        [JsonProperty("wasteDisposal")]
        public IEnumerable<EFacilityAvailability> WasteDisposal { get; set; }
        
        [JsonProperty("toilets")]
        public IEnumerable<EFacilityAvailability> Toilets { get; set; }
        
        [JsonProperty("showers")]
        public IEnumerable<EFacilityAvailability> Showers { get; set; }
        
        [JsonProperty("laundry")]
        public IEnumerable<EFacilityAvailability> Laundry { get; set; }
        
        [JsonProperty("maxPlaces")]
        public int? MaxPlaces { get; set; }
        
        [JsonProperty("maxLength")]
        public int? MaxLength { get; set; }
        
        [JsonProperty("LenghtOfStay")]
        public int? LenghtOfStay { get; set; }
        
        [JsonProperty("surface")]
        public IEnumerable<TerrainSurfaceObject> Surface { get; set; }
        
        [JsonProperty("illuminatedTerrain")]
        public bool? IlluminatedTerrain { get; set; }
        
        [JsonProperty("enclosedTerrain")]
        public bool? EnclosedTerrain { get; set; }
        
        [JsonProperty("nearbyGroceryStores")]
        public bool? NearbyGroceryStores { get; set; }
        
        [JsonProperty("nearbyRestaurants")]
        public bool? NearbyRestaurants { get; set; }
        
        [JsonProperty("statuses")]
        public IEnumerable<string> Statuses { get; set; } = new List<string>();
        
        [JsonProperty("start")]
        public int Start { get; set; }
        
        [JsonProperty("types")]
        public IEnumerable<string> Types { get; set; } = new List<string>();

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("gps")]
        public GpsObject GpsObject { get; set; }
        
        [JsonProperty("gpsRange")]
        public double? GpsRange { get; set; }
    }
}
