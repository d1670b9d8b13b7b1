using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Body for reserving a time slot at a location. The service type is written as the enum
    /// member name.
    /// </summary>
    public class CreateLocationReservationModel
    {
        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        [JsonProperty("serviceType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public EServiceType ServiceType { get; set; }

        [JsonProperty("startReservation")]
        public DateTime StartReservation { get; set; }

        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }
    }
}
