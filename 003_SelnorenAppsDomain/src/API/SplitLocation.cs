/*
 * Maps a location with its tariffs, services, service types and child locations. The
 * "locationTypeV2" string is turned into the LocationType enum when read, and OTHER is used when
 * it does not parse. Each collection stays null when its field is missing from the JSON, so
 * callers should check before they enumerate it.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Plugin.Multilingual;

namespace Selnoren.Apps.Domain.API
{
    public class SplitLocation
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("locationTypeV2")]
        public string LocationTypeV2 { get; set; }

        [JsonProperty("pricing")]
        public IEnumerable<Tariff> Pricing { get; set; }

        [JsonProperty("knownCommunicationIssues")]
        public bool KnownCommunicationIssues { get; set; }

        [JsonIgnore]
        public LocationType LocationTypeEnum => Enum.TryParse(LocationTypeV2, out LocationType type) ? type : LocationType.OTHER;

        [JsonProperty("services")]
        public IEnumerable<ServiceObject> Services { get; set; }

        [JsonProperty("serviceTypes")]
        public IEnumerable<ServiceTypesObject> ServiceTypes { get; set; }

        [JsonProperty("childLocations")]
        public IEnumerable<SimpleLocation> ChildLocations { get; set; }
    }
}
