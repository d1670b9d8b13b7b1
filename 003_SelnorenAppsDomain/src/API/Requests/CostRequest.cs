/*
 * Holds the JSON body for a cost request; Newtonsoft writes each property under the key in its
 * attribute, and the connector repository sends it with a connector id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class CostRequest
    {
        /// <summary>
        /// Written as the member name, SESSION or RESERVATION, not as its number.
        /// </summary>
        [JsonProperty("startSessionType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ERequestCostsType StartSessionType { get; set; }

        [JsonProperty("numberOfUnits")]
        public int NumberOfUnits { get; set; }

        [JsonProperty("objectLength")]
        public string ObjectLength { get; set; }

        [JsonProperty("nrOfPersons")]
        public int NumberOfPersons { get; set; }

        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }

        [JsonProperty("objectName")]
        public string ObjectName { get; set; }

        [JsonProperty("objectId")]
        public string ObjectId { get; set; }

        [JsonProperty("freeFormQuestionValue")]
        public int FreeFormQuestionValue { get; set; }

        /// <summary>
        /// The start and end values are whole numbers under the keys startTs and endTs; both read 0
        /// when never set.
        /// </summary>
        [JsonProperty("startTs")]
        public long StartUnix { get; set; }

        [JsonProperty("endTs")]
        public long EndUnix { get; set; }
    }
}
