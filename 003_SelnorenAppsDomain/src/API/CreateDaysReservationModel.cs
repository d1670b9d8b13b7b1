using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Body for reserving whole days; the location travels in the path. Start and end are Unix
    /// timestamps in seconds.
    /// </summary>
    public class CreateDaysReservationModel
    {
        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }

        [JsonProperty("serviceType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public EServiceType ServiceType { get; set; }

        [JsonProperty("startTs")]
        public long StartDateUnix { get; set; }

        [JsonProperty("endTs")]
        public long EndDateUnix { get; set; }

        [JsonProperty("objectLength")]
        public string ObjectLength { get; set; }

        [JsonProperty("objectName")]
        public string ObjectName { get; set; }

        [JsonProperty("objectId")]
        public string ObjectId { get; set; }

        [JsonProperty("nrOfPersons")]
        public int NumberOfPeople { get; set; }

        [JsonProperty("freeFormQuestionValue")]
        public int FreeFormQuestionValue { get; set; }
    }
}
