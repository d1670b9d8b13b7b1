using System;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Maps a session type name and code, turning the code into ESessionType and using UNKNOWN when
    /// it is null or unrecognized.
    /// </summary>
    public class SessionTypeObject
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        public ESessionType TypeEnum => Enum.TryParse(Type, out ESessionType sessionType) ? sessionType : ESessionType.UNKNOWN;
    }
}
