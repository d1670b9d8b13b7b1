/*
 * Holds the JSON body naming one service type, written as its member name, for fetching a
 * location's connectors; an unset value means TIME.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class LocationConnectorsRequest
    {
        [JsonProperty("serviceType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public EServiceType ServiceType { get; set; }
    }
}
