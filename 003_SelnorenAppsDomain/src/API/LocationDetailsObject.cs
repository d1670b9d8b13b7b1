/*
 * Maps the full detail record of one location from JSON: contact data and opening times, a map and
 * thumbnail images, per-facility availability objects, size and stay limits, terrain traits and
 * free-text notes. Every flag and limit is nullable, so a value the JSON leaves out stays null and
 * can be told apart from false or 0. FilteredGpsLocation lists accepted availability values and
 * surfaces for searching, whereas each facility and the surface here hold a single object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class LocationDetailsObject
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("gps")]
        public GpsObject GpsObject { get; set; }
        
        [JsonProperty("city")]
        public string City { get; set; }
        
        [JsonProperty("country")]
        public string Country { get; set; }
        
        [JsonProperty("website")]
        public string Website { get; set; }
        
        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }
        
        [JsonProperty("contactInformation")]
        public string ContactInformation { get; set; }
        
        [JsonProperty("address")]
        public string Address { get; set; }
        
        /// <summary>
        /// The JSON key is email while the property is EmailAddress, so renaming either side breaks
        /// the mapping.
        /// </summary>
        [JsonProperty("email")]
        public string EmailAddress { get; set; }
        
        [JsonProperty("openingTimes")]
        public string OpeningTimes { get; set; }
        
        [JsonProperty("locationMap")]
        public ThumbnailObject LocationMap { get; set; }
        
        /// <summary>
        /// Thumbnails is a List rather than an IEnumerable, so callers can index into it or add to
        /// it directly.
        /// </summary>
        [JsonProperty("thumbnails")]
        public List<ThumbnailObject> Thumbnails { get; set; }
        
        [JsonProperty("dogsAllowed")]
        public bool? DogsAllowed { get; set; }
        
        [JsonProperty("facilitiesForDisabled")]
        public bool? FacilitiesForDisabled { get; set; }
        
        [JsonProperty("electricity")]
        public FacilityAvailabilityObject Electricity { get; set; }
        
        [JsonProperty("tapwater")]
        public FacilityAvailabilityObject Tapwater { get; set; }
        
        [JsonProperty("gasAccess")]
        public FacilityAvailabilityObject GasAccess { get; set; }
        
        [JsonProperty("wifi")]
        public FacilityAvailabilityObject Wifi { get; set; }
        
        [JsonProperty("cassetteToiletWasteDisposal")]
        public FacilityAvailabilityObject CassetteToiletWasteDisposal { get; set; }
        
        [JsonProperty("wasteDisposal")]
        public FacilityAvailabilityObject WasteDisposal { get; set; }
        
        [JsonProperty("wasteWaterDisposal")]
        public FacilityAvailabilityObject WasteWaterDisposal { get; set; }
        
        [JsonProperty("toilets")]
        public FacilityAvailabilityObject Toilets { get; set; }
        
        [JsonProperty("showers")]
        public FacilityAvailabilityObject Showers { get; set; }
        
        [JsonProperty("laundry")]
        public FacilityAvailabilityObject Laundry { get; set; }
        
        [JsonProperty("maxPlaces")]
        public int? MaxPlaces { get; set; }
        
        [JsonProperty("maxLength")]
        public int? MaxLength { get; set; }
        
        /// <summary>
        /// MaxStayDuration and NearbyGroceryStores use keys that start with a capital letter,
        /// unlike their neighbours; the key written is the attribute string, not the property name.
        /// </summary>
        [JsonProperty("MaxStayDuration")]
        public int? MaxStayDuration { get; set; }
        
        [JsonProperty("surface")]
        public TerrainSurfaceObject Surface { get; set; }
        
        [JsonProperty("illuminatedTerrain")]
        public bool? IlluminatedTerrain { get; set; }
        
        [JsonProperty("enclosedTerrain")]
        public bool? EnclosedTerrain { get; set; }
        
        [JsonProperty("NearbyGroceryStores")]
        public bool? NearbyGroceryStores { get; set; }
        
        [JsonProperty("nearbyRestaurants")]
        public bool? NearbyRestaurants { get; set; }
        
        /// <summary>
        /// SportFacilities, HikingTrails, OtherInterestPoints, Information and OutageInformation
        /// are free text, not structured data.
        /// </summary>
        [JsonProperty("sportFacilities")]
        public string SportFacilities { get; set; }
        
        [JsonProperty("hikingTrails")]
        public string HikingTrails { get; set; }
        
        [JsonProperty("otherInterestPoints")]
        public string OtherInterestPoints { get; set; }
        
        [JsonProperty("information")]
        public string Information { get; set; }
        
        [JsonProperty("outageInformation")]
        public string OutageInformation { get; set; }
    }
}
