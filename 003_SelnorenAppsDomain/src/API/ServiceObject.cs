/*
 * Maps a service, given as a type string and a name. The type string is turned into EServiceType
 * when read, and any value that is null or unknown becomes OTHER.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class ServiceObject
    {
        [JsonProperty("type")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
