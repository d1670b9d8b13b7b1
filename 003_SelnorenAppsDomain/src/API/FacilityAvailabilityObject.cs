using System;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Availability code of a facility with its server-side translation.
    /// </summary>
    public class FacilityAvailabilityObject
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("translation")]
        public string Translation { get; set; }

        /// <summary>
        /// Null when the code is missing or unknown.
        /// </summary>
        [JsonIgnore]
        public EFacilityAvailability? Facility => Enum.TryParse(Value, out EFacilityAvailability facility) ? facility : (EFacilityAvailability?) null;
    }
}
