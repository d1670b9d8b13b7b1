/*
 * Maps a request or reply for reserving a location over a time range. The raw start and end are
 * internal Unix values, shown outside the assembly only as DateTime properties, and the service
 * type string is mapped to an enum with OTHER as the fallback.
 */
using System;
using System.ComponentModel;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class ReserveLocationObject
    {
        [JsonProperty("start")]
        internal long StartDateUnix { get; set; }

        public DateTime StartDate => DateTimeExtensions.UnixToDateTime(StartDateUnix);

        [JsonProperty("end")]
        internal long EndDateUnix { get; set; }

        public DateTime EndDate => DateTimeExtensions.UnixToDateTime(EndDateUnix);

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("serviceType")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;
    }
}
