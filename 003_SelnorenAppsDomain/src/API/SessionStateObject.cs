/*
 * Maps a translated session state, turning the "type" string into ESessionState and using Unknown
 * when the value is null or unrecognized.
 */
using System;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionStateObject
    {
        [JsonProperty("type")]
        public string TypeString { get; set; }

        [JsonIgnore]
        public ESessionState TypeEnum => Enum.TryParse(TypeString, out ESessionState state) ? state : ESessionState.Unknown;

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
